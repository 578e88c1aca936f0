using UnityEngine;
using UnityEngine.Audio;

namespace Util
{
    public class AudioSourcePool : MonoBehaviour
    {
        public static AudioSourcePool Instance { get; private set; }

        [SerializeField] private int size = 8;
        private AudioSource[] sources;

        private void Awake()
        {
            Instance = this;
            sources = new AudioSource[size];
            for (int i = 0; i < size; i++)
                sources[i] = gameObject.AddComponent<AudioSource>();
        }

        // plays on the first source that is free; all busy: the sound is dropped
        public void Play(AudioClip clip, AudioMixerGroup group)
        {
            foreach (var source in sources)
            {
                if (source.isPlaying)
                    continue;
                source.clip = clip;
                source.outputAudioMixerGroup = group;
                source.Play();
                return;
            }
        }
    }
}
