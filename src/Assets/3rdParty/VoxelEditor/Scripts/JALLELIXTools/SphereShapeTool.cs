/*
 * Places a sphere of voxels with sphereShapeRadius on the face a ray hits, as one undoable
 * CreateSphereAction.
 */
using Data;
using UnityEngine;
using VoxelEditor.Actions;
using VoxelEditor.Util;

namespace VoxelEditor.JALLELIXTools
{
    public class SphereShapeTool : VoxelTool
    {
        public SphereShapeTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask, view)
        {
        }

        public void TryCreateSphere(Ray r)
        {
            if (!Physics.Raycast(r, out var hit, 200, voxelModelLayerMask))
            {
                return;
            }

            var radius = Configuration.Instance.EditorConfig.sphereShapeRadius;

            // The centre is moved radius+1 along the normal so the sphere begins just off the hit
            // face. For radius 2 the centre is 3 away, so its near edge is 1 away, in the
            // neighbouring cell. Only the centre must lie inside the grid.
            var pos = VoxelUtil.UnityPositionToVoxelPosition(hit.transform.position + hit.normal * (radius + 1));

            if (VoxelUtil.IsValidVoxelPosition(pos, config.Settings.GridDimension) && IsValidNormal(hit.normal))
            {
                PlaySound(SoundType.ADD_VOXEL);
                CreateSphere(pos, radius);
            }
        }

        private void CreateSphere(Vector3Int center, int radius)
        {
            CreateSphereAction action =
                new CreateSphereAction(center, radius, Configuration.Instance.EditorConfig.selectedMaterial.name, grid);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
