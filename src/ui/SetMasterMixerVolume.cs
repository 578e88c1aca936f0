/*
 * Sends the configured volume to the mixer's exposed "Volume" parameter once at start and again
 * whenever the settings report a change.
 */
using System;
using Data;
using UnityEngine;
using UnityEngine.Audio;

public class SetMasterMixerVolume : MonoBehaviour
{
    [SerializeField] private AudioMixerGroup master;

    /// <summary>
    /// Keeps the lambda so the same delegate instance can be removed in OnDestroy.
    /// </summary>
    private Action onSettingsChanged;

    private void Start()
    {
        master.audioMixer.SetFloat("Volume", Configuration.Instance.Settings.Volume);

        // The assignment stores the handler in the field and subscribes it in the same expression.
        Configuration.Instance.Settings.OnChanged += onSettingsChanged = () =>
        {
            master.audioMixer.SetFloat("Volume", Configuration.Instance.Settings.Volume);
        };
    }

    private void OnDestroy()
    {
        Configuration.Instance.Settings.OnChanged -= onSettingsChanged;
    }
}
