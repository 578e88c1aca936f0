/*
 * Places a cube of voxels, cubeShapeDiameter cells on a side, against the face a ray hits. The
 * centre is pushed out along the face normal so that the cube sits on the face. Only the centre
 * cell must lie in the grid, and the whole fill is one undoable AddVolumeAction.
 */
using Data;
using UnityEngine;
using VoxelEditor.Actions;
using VoxelEditor.Util;

namespace VoxelEditor.JALLELIXTools
{
    public class CubeShapeTool : VoxelTool
    {
        public CubeShapeTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask, view)
        {
        }


        public void TryCreateCube(Ray r)
        {
            if (!Physics.Raycast(r, out var hit, 200, voxelModelLayerMask))
            {
                return;
            }

            var diameter = Configuration.Instance.EditorConfig.cubeShapeDiameter;

            var pos = VoxelUtil.UnityPositionToVoxelPosition(
                hit.transform.position + hit.normal * Mathf.CeilToInt(diameter / 2f));

            if (VoxelUtil.IsValidVoxelPosition(pos, config.Settings.GridDimension) && IsValidNormal(hit.normal))
            {
                PlaySound(SoundType.ADD_VOXEL);
                CreateCube(pos, diameter);
            }
        }

        private void CreateCube(Vector3Int pos, int diameter)
        {
            // For diameter 3, start is pos-1 and end is pos+1 (ceil of 0.5), giving 3 cells. For
            // diameter 4, start is pos-2 and end is pos+1 (ceil of 1), giving 4 cells. With the
            // push-out of ceil(d/2), the near face lands next to the hit cube.
            Vector3Int start = pos - Vector3Int.one * Mathf.FloorToInt(diameter / 2f);
            Vector3Int end = pos + Vector3Int.one * Mathf.CeilToInt(diameter / 2f - 1);
            AddVolumeAction action =
                new AddVolumeAction(grid, Configuration.Instance.EditorConfig.selectedMaterial.name, start, end);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
