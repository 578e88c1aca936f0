/*
 * An asset listing a clip and a mixer group for each sound type, searched in list order on every
 * lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Data
{
    /// <summary>
    /// The clip and mixer group to play for each <see cref="SoundType"/>.
    /// </summary>
    public class SoundLibrary : ScriptableObject
    {
        [Serializable]
        public class Sound
        {
            public SoundType type;
            public AudioClip clip;
            public AudioMixerGroup mixerGroup;
        }

        [SerializeField] private List<Sound> sounds = new List<Sound>();

        public AudioClip GetSound(SoundType type)
        {
            // When a type is listed twice, the first entry wins. A type with no entry gives null
            // for both the clip and the group.
            return sounds.Find(s => s.type == type)?.clip;
        }

        public AudioMixerGroup GetMixerGroup(SoundType type)
        {
            return sounds.Find(s => s.type == type)?.mixerGroup;
        }
    }
}
