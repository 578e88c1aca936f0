using System;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// The settings the user chooses in the settings menu; a new one holds the defaults.
    /// </summary>
    public class UserSettings
    {
        public event Action OnChanged;

        public Vector3Int GridDimension = new Vector3Int(32, 32, 32);
        public float VoxelScale = 1;
        public int AutoSaveInterval = 5; // minutes
        public int AutoSaveFileCount = 5;
        public Language Language = Language.GERMAN;
        public bool CameraSimpleMode = true;
        public bool VoxelBorderEnabled = true;
        public float CursorScale = 1;
        public float ClickTriggerTime = 1; // seconds
        public int CursorSmoothing = 5;
        public float Volume = 0; // dB of the master mixer

        internal void Changed()
        {
            OnChanged?.Invoke();
        }
    }
}
