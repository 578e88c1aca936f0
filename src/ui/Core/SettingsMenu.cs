/*
 * Moves user settings between the Configuration singleton and the settings widgets. UpdateUi
 * writes setting values into the sliders and option groups, and Save reads them back, stores them
 * and shows them again. ResetValues sends the defaults through the same widgets, so defaults are
 * saved with the same scaling and rounding as user edits.
 */
using System;
using Data;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using Util;

namespace UI {
    public class SettingsMenu : MonoBehaviour {
        [SerializeField] private Slider cursorScaleOptions;
        [SerializeField] private Slider fileCountOptions;
        [SerializeField] private Slider saveIntervalOptions;
        [SerializeField] private OptionsGroupInt languageOptions;
        [SerializeField] private Slider clickTriggerTimeOptions;
        [SerializeField] private Slider smoothingOptions;
        [SerializeField] private Slider volumeOptions;

        [SerializeField] private OptionsGroupBool voxelBorderOptions;
        [SerializeField] private OptionsGroupBool cameraModeOptions;
        /// <summary>
        /// FormerlySerializedAs keeps a reference that was saved under the old field name
        /// cursorScale.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("cursorScale")] [SerializeField]
        private Cursor cursor;
        // Start is called before the first frame update
        private void Start() {
            //Sets the ui to the saved setting values
            UpdateUi(Configuration.Instance.Settings);
        }

        /// <summary>
        /// Updates all ui elements to the given settings.
        /// </summary>
        /// <param name="settings">The <see cref="UserSettings"/> to represent.</param>
        public void UpdateUi(UserSettings settings) {
            // The slider holds a percentage: a scale of 1.25 shows as 125, and Save divides by
            // 100.
            cursorScaleOptions.value = (settings.CursorScale) * 100;
            fileCountOptions.value = settings.AutoSaveFileCount;
            saveIntervalOptions.value = settings.AutoSaveInterval;
            languageOptions.Value = (int)settings.Language;
            // Rounds through decimal to one place, so 0.73 shows as 0.7.
            clickTriggerTimeOptions.value = (float)Math.Round((decimal)settings.ClickTriggerTime, 1);
            smoothingOptions.value = settings.CursorSmoothing;
            volumeOptions.value = (float) Math.Round((decimal)settings.Volume, 1);

            voxelBorderOptions.Value = settings.VoxelBorderEnabled;
            // An option value of true means the full camera mode, so the flag is inverted here and
            // in Save.
            cameraModeOptions.Value = !settings.CameraSimpleMode;
            // Scale reads the stored setting, not this parameter, so with the defaults the new
            // size appears only after Save.
            cursor.Scale();
        }

        /// <summary>
        /// Opens a warning dialog. If the user selects "OK" the default settings will be applied.
        /// </summary>
        public void ResetValues() {
            Dialog d = new Dialog(DialogType.WARNING, DialogButtonType.OK_AND_CANCEL);
            d.OnOk += () => {
                // The defaults go into the widgets first because Save reads the widgets, not the
                // settings.
                UpdateUi(Configuration.Instance.DefaultSettings);
                Save();
            };
            d.ShowDialog(I18N.Instance.GetString("reset_settings_warning_title"),
            I18N.Instance.GetString("reset_settings_warning_content"),false);
        }

        /// <summary>
        /// Saves the ui in the settingsManager and makes the changes apply after restart.
        /// </summary>
        public void Save() {
            
            Configuration.Instance.Settings.CursorScale = cursorScaleOptions.value / 100f;
            // The int casts truncate slider values, so 4.7 becomes 4.
            Configuration.Instance.Settings.AutoSaveInterval = (int) saveIntervalOptions.value;
            Configuration.Instance.Settings.AutoSaveFileCount = (int)fileCountOptions.value;
            Configuration.Instance.Settings.ClickTriggerTime = clickTriggerTimeOptions.value;
            // Throws ArgumentException if no language option is highlighted.
            Configuration.Instance.Settings.Language = (Language)languageOptions.Value;
            Configuration.Instance.Settings.CursorSmoothing = (int)smoothingOptions.value;
            Configuration.Instance.Settings.Volume = volumeOptions.value;
            Configuration.Instance.Settings.VoxelBorderEnabled = voxelBorderOptions.Value;
            Configuration.Instance.Settings.CameraSimpleMode = !cameraModeOptions.Value;
            // Shows the stored values again so truncation is visible and the cursor takes the new
            // scale before SaveSettings runs.
            UpdateUi(Configuration.Instance.Settings);
            Configuration.Instance.SaveSettings();
        }
    }
}
