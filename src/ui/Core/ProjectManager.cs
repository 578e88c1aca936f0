using System;
using System.IO;
using Data;
using Newtonsoft.Json;
using Serilog;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI {
    public class ProjectManager : MonoBehaviour {
        private Configuration config;
        [SerializeField] private string sceneName;
        [SerializeField] private TMP_InputField modelName;
        [SerializeField] private Vector3Int defaultGridDimensions;

        private void Awake() {
            config = Configuration.Instance;
        }

        /// <summary>
        /// Creates a new project folder with its export and autosave folders and loads the next scene.
        /// </summary>
        public void CreateProject() {
            //creates the project directory
            if (CreateProject(modelName.text) == "") {
                return;
            }

            //loads next scene
            SceneManager.LoadScene(sceneName);
        }

        public string CreateProjectFromModel(BackendServices.Data.Model model){
            var path = CreateProject(model.name);
            // The first save of the imported model is named "<name>(0).ebiv" in the Autosave
            // folder.
            var filePath = path + "/Autosave/" + model.name + "(" + 0 + ").ebiv";
            if (path == "" || !IsInsideFolder(path + "/Autosave", filePath)) {
                throw new ArgumentException("Invalid model name");
            }
            // model.content is base64 of gzip-compressed text, which is stored unpacked.
            File.WriteAllText(filePath, Util.ZipEncoder.Unzip(Convert.FromBase64String(model.content)));
            return path;
        }

        //creates a new project folder and all necessary folders/files
        private string CreateProject(string modelName) {
            try {
                // The editor keeps projects under persistentDataPath, while builds use a folder in
                // the working directory.
                var basePath = Application.isEditor ? Application.persistentDataPath + "/Projects" : Path.GetFullPath(".") + "/Projects";

                if (!Directory.Exists(basePath)) {
                    Directory.CreateDirectory(basePath);
                }
                
                var projectPathWithoutCount = basePath + "/Project-" + modelName;

                // Rejects names that resolve outside basePath. For example, "a/../../x" would
                // leave the Projects folder.
                if (!IsInsideFolder(basePath, projectPathWithoutCount)) {
                    throw new ArgumentException("Invalid model name");
                }
                
                // The count includes every folder starting with the name. With "Project-cube" and
                // "Project-cube(1)" present, the next try is "Project-cube(2)".
                var projectCount = Directory.GetDirectories(basePath, "Project-" + modelName + "*").Length;
                var targetProjectPath = projectPathWithoutCount;
                
                if (projectCount != 0) {
                    targetProjectPath += "(" + projectCount + ")";
                }

                //a count already taken (another project beginning with this name, or one deleted before) goes on counting
                while (Directory.Exists(targetProjectPath)) {
                    targetProjectPath = projectPathWithoutCount + "(" + ++projectCount + ")";
                }
                
                if (!Directory.Exists(targetProjectPath)) {
                    Directory.CreateDirectory(targetProjectPath);
                }
                
                CreateProjectFolder(targetProjectPath, modelName);

                return targetProjectPath;
            } catch (Exception e) {
                Log.Error(e,"Could not create project");
                // Callers treat the empty string as failure.
                return "";
            }
        }

        //checks that the given path resolves to a location below the given folder
        private static bool IsInsideFolder(string folder, string path) {
            // A trailing separator is added so that a sibling such as "Projects2" does not pass as
            // being inside "Projects".
            var fullFolder = Path.GetFullPath(folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
        }

        //clams the grid size input
        private void ClampGridSize(TMP_InputField input) {
            
            if (input.text == "") {
                return;
            }

            // Convert.ToInt32 throws on non-numeric text.
            var intVal = Convert.ToInt32(input.text);

            // Values are capped at 256.
            input.text = Mathf.Min(intVal, 256).ToString();
        }

        //creates the export and autosave folders and adds a new project config file
        private void CreateProjectFolder(string path, string modelName) {
            
            // ProjectPath is set before ExportPath and AutoSavePath are read below.
            config.ProjectConfig.ProjectPath = path;
            // No file to load means the new project opens empty.
            config.ProjectConfig.voxelFileToLoadOnStart = null;
            config.ProjectConfig.ModelName = modelName;

            if (!Directory.Exists(config.ProjectConfig.ExportPath))
                Directory.CreateDirectory(config.ProjectConfig.ExportPath);

            if (!Directory.Exists(config.ProjectConfig.AutoSavePath))
                Directory.CreateDirectory(config.ProjectConfig.AutoSavePath);
            
            File.WriteAllText(config.ProjectConfig.ProjectPath + "/ProjectConfig.json", JsonConvert.SerializeObject(config.ProjectConfig));
            // The voxel counters start from zero for each project.
            Configuration.Instance.AddedVoxel = 0;
            Configuration.Instance.RemovedVoxel = 0;
            Log.Information("Project created {name} with dimensions {dimensions}",
                config.ProjectConfig.ModelName, config.Settings.GridDimension);
        }

        /// <summary>
        /// Opens a project.
        /// </summary>
        /// <param name="path">The path of the project root folder.</param>
        public void OpenProject(string path) {
            var data = File.ReadAllText(path + "/ProjectConfig.json");
            config.ProjectConfig = JsonConvert.DeserializeObject<ProjectConfig>(data);

            // Both folders must exist, or the folder is not treated as a project.
            if (!Directory.Exists(config.ProjectConfig.ExportPath) || !Directory.Exists(config.ProjectConfig.AutoSavePath)) {
                throw new ArgumentException("Invalid Path slected folder is not a project folder");
            }

            // Saves in all subfolders are searched. The newest one by last write time wins, and on
            // a tie the first one found is kept.
            var files = Directory.GetFiles(path, "*.ebiv", SearchOption.AllDirectories);
            string lastModified = null;

            //Searches the path with the newest changed file
            // /Autosave/... this should usually be the last autosaved file
            foreach (var file in files) {
                if (lastModified == null) {
                    lastModified = file;
                } else {
                    if (File.GetLastWriteTime(file) > File.GetLastWriteTime(lastModified)) {
                        lastModified = file;
                    }
                }
            }
            
            config.ProjectConfig.voxelFileToLoadOnStart = lastModified;

            //a project with no saved model yet opens empty
            if (lastModified != null) {
                CopyIntoBackupFile(lastModified);
            }
            Configuration.Instance.AddedVoxel = 0;
            Configuration.Instance.RemovedVoxel = 0;
            
            Log.Information("Project loaded {name}", config.ProjectConfig.ModelName);

            // The scene is loaded last, after the config and backup are ready.
            SceneManager.LoadScene(sceneName);
        }
        
        //copies the most recently changed voxel backup into the backup file
        private void CopyIntoBackupFile(string sourceVoxelFile) {
            var jsonContent = File.ReadAllText(sourceVoxelFile);
            
            //clears the backup file
            using (StreamWriter sw = File.CreateText(Configuration.Instance.ProjectConfig.BackupVoxelFilePath)) {
                sw.Write(jsonContent);
            }
        }
    }
}
