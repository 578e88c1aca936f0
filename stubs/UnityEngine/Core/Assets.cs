// Stand-in for Unity's asset types: ScriptableObject, TextAsset, audio (the engine is not on this machine; no audio output).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class AudioClip : Object
    {
        public float length => 1f; // placeholder clips are 1 s long
    }

    public class AudioSource : Behaviour
    {
        float playedAt = float.NegativeInfinity;

        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying => clip != null && Time.time < playedAt + clip.length;
        public void Play() => playedAt = Time.time;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; } = new AudioMixer();
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Here any name is stored and true is returned, whereas Unity returns false for a name
        /// that is not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
