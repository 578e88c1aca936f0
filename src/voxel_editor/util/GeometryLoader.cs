/*
 * Loads a saved voxel grid from a JSON file and gives it to the VoxelGridController on the same
 * object. At start it loads the file set in the project configuration, if any, and LoadBackup
 * loads the backup path. Assigning the grid through the controller also redraws the view and
 * rebuilds the tools.
 */
using System;
using System.IO;
using Data;
using UnityEngine;
using VoxelEditor;

namespace VoxelEditor.Util
{
    [RequireComponent(typeof(VoxelGridController))]
    public class GeometryLoader : MonoBehaviour
    {
        private readonly string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        
        private VoxelGridController controller;
        private Configuration       config;

        private void Awake()
        {
            controller = GetComponent<VoxelGridController>();
            config = Configuration.Instance;
        }

        private void Start()
        {
            // Nothing is loaded when no start file is set, so the controller keeps its own
            // starting grid.
            if (!string.IsNullOrEmpty(config.ProjectConfig.voxelFileToLoadOnStart))
            {
                LoadFromVoxelFile(config.ProjectConfig.voxelFileToLoadOnStart);
            }
        }

        private void LoadFromVoxelFile(string path)
        {
            // Reads the whole file at once; a missing file or bad JSON throws here, before any
            // state has changed.
            var content = File.ReadAllText(path);
            var format = JsonUtility.FromJson<VoxelSaveFormat>(content);

            // The dimension is written to the settings before the grid is built, so both use the
            // size stored in the file.
            config.Settings.GridDimension = format.dimension;
            
            var grid = new VoxelGrid(format.dimension);

            foreach (var v in format.voxels)
            {
                // Voxels are added unchecked, so their positions are expected to lie inside the
                // stored dimension.
                grid.AddVoxelUnchecked(v);
            }

            // The Grid setter runs SetGrid, which redraws the view and rebuilds the tools for the
            // new grid.
            controller.Grid = grid;
        }

        public void LoadBackup()
        {
            LoadFromVoxelFile(config.ProjectConfig.BackupVoxelFilePath);
        }
    }
}
