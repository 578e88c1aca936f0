using Newtonsoft.Json;
using VoxelEditor.Tutorial;

namespace Data
{
    /// <summary>
    /// The open project, saved as ProjectConfig.json in the project's folder.
    /// </summary>
    public class ProjectConfig
    {
        public string ProjectPath;
        public string ModelName;
        public string voxelFileToLoadOnStart;

        [JsonIgnore] public CompositeTask selectedTutorial;

        [JsonIgnore] public string ExportPath => ProjectPath + "/Export";
        [JsonIgnore] public string AutoSavePath => ProjectPath + "/Autosave";
        [JsonIgnore] public string BackupVoxelFilePath => ProjectPath + "/backup.ebiv";
    }
}
