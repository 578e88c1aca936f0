/*
 * Two clicks define a box of voxels. The first click stores the cell beside the hit face and shows
 * a ghost cube there. The second click builds the box between both cells and clears the selection.
 * The fill flag chooses FillVolumeAction over AddVolumeAction, and either one goes into the shared
 * undo history. Deselect can also be called from outside to drop a pending start point.
 */
using Data;
using UnityEngine;
using Util;
using VoxelEditor.Actions;
using VoxelEditor.Util;

namespace VoxelEditor.JALLELIXTools
{
    public class VolumeTool : VoxelTool
    {
        /// <summary>
        /// Null while no first corner is chosen; a value here makes the next valid click the one
        /// that builds.
        /// </summary>
        private Vector3Int? selectionStart = null;

        private readonly GameObject ghostCubePrefab;
        private GameObject ghostCubeInstance;

        public VolumeTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask, view)
        {
            // Loaded once per tool from a Resources asset named GhostCube.
            ghostCubePrefab = Resources.Load<GameObject>("GhostCube");
        }

        public void TryAddVolume(Ray r, bool fill)
        {
            if (!Physics.Raycast(r, out var hit, 200, voxelModelLayerMask))
            {
                return;
            }

            var newPos = VoxelUtil.UnityPositionToVoxelPosition(hit.transform.position + hit.normal);

            // A hit outside the grid or on a non-axis normal is ignored and keeps any start point
            // already chosen.
            if (!VoxelUtil.IsValidVoxelPosition(newPos, config.Settings.GridDimension) || !IsValidNormal(hit.normal))
                return;

            if (selectionStart == null)
            {
                selectionStart = newPos;
                ghostCubeInstance = Object.Instantiate(ghostCubePrefab,
                    VoxelUtil.VoxelPositionToUnityPosition(newPos), Quaternion.identity);
                return;
            }

            PlaySound(SoundType.ADD_VOXEL);
            if (fill)
                FillVolume(selectionStart.Value, newPos);
            else
                AddVolume(selectionStart.Value, newPos);
            Deselect();
        }

        public void Deselect()
        {
            Object.Destroy(ghostCubeInstance);

            selectionStart = null;
        }

        private void AddVolume(Vector3Int start, Vector3Int end)
        {
            AddVolumeAction action = new AddVolumeAction(grid, config.EditorConfig.selectedMaterial.name, start, end);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }


        private void FillVolume(Vector3Int start, Vector3Int end)
        {
            FillVolumeAction action = new FillVolumeAction(grid, config.EditorConfig.selectedMaterial.name, start, end);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
