using Data;
using UnityEngine;
using UnityEngine.Audio;

public class SetMasterMixerVolume : MonoBehaviour
{
    [SerializeField] private AudioMixerGroup master;

    private void Start()
    {
        master.audioMixer.SetFloat("Volume", Configuration.Instance.Settings.Volume);

        Configuration.Instance.Settings.OnChanged += () =>
        {
            master.audioMixer.SetFloat("Volume", Configuration.Instance.Settings.Volume);
        };
    }
}
