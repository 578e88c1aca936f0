/*
 * Builds a cylinder of voxels that starts at the cell next to the face a ray hits and grows along
 * that face's normal. Radius and height are read from the editor config at the moment of the
 * click. The whole shape is one CreateCylinderAction in the shared undo history.
 */
using Data;
using UnityEngine;
using VoxelEditor.Actions;
using VoxelEditor.Util;

namespace VoxelEditor.JALLELIXTools
{
    public class CylinderShapeTool : VoxelTool
    {
        public CylinderShapeTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask, view)
        {
        }

        public void TryCreateCylinder(Ray r)
        {
            if (!Physics.Raycast(r, out var hit, 200, voxelModelLayerMask))
            {
                return;
            }

            var pos = VoxelUtil.UnityPositionToVoxelPosition(hit.transform.position + hit.normal);

            if (VoxelUtil.IsValidVoxelPosition(pos, config.Settings.GridDimension) && IsValidNormal(hit.normal))
            {
                PlaySound(SoundType.ADD_VOXEL);
                CreateCylinder(Configuration.Instance.EditorConfig.cylinderShapeHeight,
                    Configuration.Instance.EditorConfig.cylinderShapeRadius, pos,
                    new Vector3Int(Mathf.RoundToInt(hit.normal.x), Mathf.RoundToInt(hit.normal.y),
                        Mathf.RoundToInt(hit.normal.z)));
            }
        }

        private void CreateCylinder(int height, int radius, Vector3Int start, Vector3Int dir)
        {
            CreateCylinderAction action =
                new CreateCylinderAction(grid, Configuration.Instance.EditorConfig.selectedMaterial.name, radius,
                    height, dir, start);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
