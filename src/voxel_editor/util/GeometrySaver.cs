/*
 * Saves the controller's grid as text files, both on demand and on an autosave timer. Every save
 * also writes a screenshot without the UI as img.png in the project folder. Autosave keeps the
 * number of files at most at the configured count by deleting the oldest one first. The same data,
 * zipped and base64 encoded, is uploaded together with that screenshot for a logged-in user. An
 * OBJ and MTL export is built from a fresh VoxelMesh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using UnityEngine;
using Util;

namespace VoxelEditor.Util
{
    [RequireComponent(typeof(VoxelGridController))]
    public class GeometrySaver : MonoBehaviour
    {
        [SerializeField] private Canvas[] canvases;
        
        private Configuration configuration;
        private VoxelGridController controller;

        private void Awake()
        {
            controller = GetComponent<VoxelGridController>();
            configuration = Configuration.Instance;
            // Overwrites the inspector list with the Canvas objects found at Awake, which are the
            // ones hidden around each screenshot.
            canvases = FindObjectsOfType<Canvas>();

            // First autosave after 5 seconds, then every AutoSaveInterval minutes turned into
            // seconds; for example, 2 gives 120 seconds.
            InvokeRepeating(nameof(Autosave), 5, configuration.Settings.AutoSaveInterval * 60);
        }
        
        [ContextMenu("SaveAsVoxel")]
        public void SaveAsVoxel()
        {
            if (!Directory.Exists(configuration.ProjectConfig.ProjectPath + "/Save"))
            {
                Directory.CreateDirectory(configuration.ProjectConfig.ProjectPath + "/Save");
            }

            // The count of existing saves becomes the file suffix. For example, two files already
            // there give "ModelName(2).ebiv".
            var saveFiles = Directory
                .GetFiles(configuration.ProjectConfig.ProjectPath + "/Save", "*.ebiv");
            
            SaveAsVoxel(configuration.ProjectConfig.ProjectPath + "/Save/" + configuration.ProjectConfig.ModelName +
                        "(" + saveFiles.Length + ").ebiv", true);
        }

        /// <summary>
        /// Hides the canvases for one frame so the capture at the end of that frame shows the model
        /// without UI, then shows them again.
        /// </summary>
        private IEnumerator SaveImage(bool showDialog)
        {
            ActivateCanvases(false);
            yield return null;
            ScreenCapture.CaptureScreenshot(configuration.ProjectConfig.ProjectPath + "/img.png");
            yield return null;
            ActivateCanvases(true);

            if (showDialog)
            {
                UI.Dialogs.Dialog dialog = new UI.Dialogs.Dialog(UI.Dialogs.DialogType.INFORMATION , UI.Dialogs.DialogButtonType.OK);
                dialog.ShowDialog("Saved", "Saved successfully",false);
            }
        }

        public void Autosave()
        {
            // InvokeRepeating keeps calling even when the component is disabled, so this check is
            // what actually turns autosave off.
            if (!enabled)
            {
                return;
            }
            
            // The autosave folder must already exist, because GetFiles throws on a missing
            // directory.
            var filesInDir = Directory
                .GetFiles(configuration.ProjectConfig.AutoSavePath, "*.ebiv");

            // At most one file is removed per call. With a limit of 5 and 5 files, the oldest is
            // deleted and the new save brings the count back to 5.
            if (filesInDir.Length >= configuration.Settings.AutoSaveFileCount)
            {
                string oldestFile = null;
                
                foreach (var file in filesInDir)
                {
                    if (oldestFile == null)
                    {
                        oldestFile = file;
                    }
                    else
                    {
                        // The oldest file is chosen by last write time, not by the date in its
                        // name.
                        if (File.GetLastWriteTime(file) < File.GetLastWriteTime(oldestFile))
                        {
                            oldestFile = file;
                        }
                    }
                }
                
                if (oldestFile != null) File.Delete(oldestFile);
            }
            
            var dateTemplate = DateTime.Now.ToString("dd-MM-yyyy_HHmmss");
            
            SaveAsVoxel(configuration.ProjectConfig.AutoSavePath + "/Autosave_" + dateTemplate + ".ebiv",false);
        }

        [ContextMenu("UploadModle")]
        public void UploadModel()
        {
            try
            {
                // Only the login check and the start of the coroutine are inside the try, so
                // errors raised after the routine's first yield are not caught here.
                if (GoogleServices.FirebaseAuthentication.Authentication.ValidateUser())
                {
                    StartCoroutine(UploadModelRoutine());
                }
                else
                {
                    UI.Dialogs.Dialog dialog = new UI.Dialogs.Dialog(UI.Dialogs.DialogType.ERROR , UI.Dialogs.DialogButtonType.OK);
                    dialog.ShowDialog("Failed to upload Model", "You need to Login to upload your Model",false);
                }
            }
            catch (BackendServices.BackendServiceException e)
            {
                Serilog.Log.Error(e.ToString());
                e.ShowDialog();
            }
        }

        private IEnumerator UploadModelRoutine()
        {
            // Waits for the nested routine so the screenshot has been written before img.png is
            // read below.
            yield return StartCoroutine(SaveImage(false));
            // The grid's text form is zipped and then base64 encoded, the same text that
            // SaveAsVoxel writes to disk.
            string data = Convert.ToBase64String(ZipEncoder.Zip(controller.Grid.ToString()));
            byte[] image = File.ReadAllBytes(configuration.ProjectConfig.ProjectPath + "/img.png");

            BackendServices.ModelService.UploadModel(data,Convert.ToBase64String(image));
            UI.Dialogs.Dialog dialog = new UI.Dialogs.Dialog(UI.Dialogs.DialogType.INFORMATION, UI.Dialogs.DialogButtonType.OK);
            dialog.ShowDialog("Uploaded","Upload successfully",false);
        }

        private void SaveAsVoxel(string path, bool showDialog)
        {
            var grid = controller.Grid;
            // The grid text is written right away, while the screenshot follows over the next
            // frames through the coroutine.
            File.WriteAllText(path, grid.ToString());
            StartCoroutine(SaveImage(showDialog));
        }

        [ContextMenu("Export Obj")]
        public void SaveAsObj()
        {
            // Both export files share this timestamped base name, so the OBJ and its MTL stay
            // paired.
            var dateTemplate = DateTime.Now.ToString("dd-MM-yyyy_HHmmss");
            
            var filename = "Export_" + dateTemplate;
            var directory = configuration.ProjectConfig.ExportPath;
            
            // A separate VoxelMesh is built for the export, so the view's meshes are left
            // untouched.
            var voxelMesh = new VoxelMesh();
            voxelMesh.UpdateMesh(controller.Grid, configuration.Settings.VoxelScale);
            var voxelMeshToObj = ObjExporter.VoxelMeshToObj(voxelMesh, filename, configuration.ProjectConfig.ModelName);
            var materialsToString = ObjExporter.MaterialsToString(voxelMesh.materials.ToArray());
            
            File.WriteAllText(directory + "/" + filename + ".obj", voxelMeshToObj);
            File.WriteAllText(directory + "/" + filename + ".mtl", materialsToString);
            
            UI.Dialogs.Dialog exportFinishedDialog = new UI.Dialogs.Dialog(UI.Dialogs.DialogType.INFORMATION, UI.Dialogs.DialogButtonType.OK_AND_CANCEL);
            // The OK button copies the export folder path to the clipboard, and Cancel only closes
            // the dialog.
            exportFinishedDialog.OnOk += () => GUIUtility.systemCopyBuffer = directory;
            exportFinishedDialog.SetOkBtnIcon("\ue85d");
            exportFinishedDialog.SetOkBtnText(I18N.Instance.GetString("copy_path"));
            exportFinishedDialog.SetCancelBtnText(I18N.Instance.GetString("continue"));
            exportFinishedDialog.SetCancelBtnIcon("\ue154");
            exportFinishedDialog.ShowDialog(I18N.Instance.GetString("exported"), 
                I18N.Instance.GetString("exported_msg") + "\n (" + directory + ")",
                false);
        }

        private void ActivateCanvases(bool active)
        {
            foreach (var canvas in canvases)
            {
                canvas.gameObject.SetActive(active);
            }
        }
    }
}
