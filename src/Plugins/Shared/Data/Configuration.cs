/*
 * A lazily created singleton that, on first use, reads Settings.json and Flags.json, using
 * defaults when a file is missing. All later code shares that one object. SaveSettings writes the
 * settings file first and then raises UserSettings' change event, so listeners see values that are
 * already on disk.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// The configuration of the whole run: the user's settings and flags (kept under the persistent data path),
    /// the editor's state and the open project.
    /// </summary>
    public class Configuration
    {
        private static Configuration instance;

        public static Configuration Instance => instance ??= new Configuration();

        public UserSettings Settings { get; }
        /// <summary>
        /// Builds a new default object on every read, so changes made to it never reach Settings or
        /// the file.
        /// </summary>
        public UserSettings DefaultSettings => new UserSettings();
        public EditorConfig EditorConfig { get; } = new EditorConfig();
        public ProjectConfig ProjectConfig { get; set; } = new ProjectConfig();
        public Flags Flags { get; }

        public int AddedVoxel;
        public int RemovedVoxel;

        private static string SettingsPath => Application.persistentDataPath + "/Settings.json";

        private Configuration()
        {
            // A file that holds only the JSON literal null also falls back to defaults through ??.
            Settings = Read<UserSettings>(SettingsPath) ?? new UserSettings();
            Flags = Read<Flags>(Flags.FilePath) ?? new Flags();
        }

        public void SaveSettings()
        {
            File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(Settings));
            Settings.Changed();
        }

        private static T Read<T>(string path) where T : class
        {
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
        }
    }
}
