/*
 * Adds one voxel against the face that a ray hits. The target is the cell beside the hit cube
 * along the face normal, and it is used only if that cell lies inside the grid. The add goes
 * through the shared action manager so it can be undone, and the view is then rebuilt from the
 * whole grid.
 */
using Data;
using UnityEngine;
using VoxelEditor.Actions;
using VoxelEditor.Util;

namespace VoxelEditor.JALLELIXTools
{
    public class AddTool : VoxelTool
    {
        public AddTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask, view)
        {
        }

        public void TryAddVoxel(Ray r)
        {
            if (!Physics.Raycast(r, out var hit, 200, voxelModelLayerMask))
            {
                return;
            }

            // The hit cube's own position is moved one Unity unit along the normal before it is
            // converted to grid coordinates.
            var newPosition = VoxelUtil.UnityPositionToVoxelPosition(hit.transform.position + hit.normal);

            if (IsValidNormal(hit.normal) && VoxelUtil.IsValidVoxelPosition(newPosition, config.Settings.GridDimension))
            {
                PlaySound(SoundType.ADD_VOXEL);
                AddVoxel(newPosition, config.EditorConfig.selectedMaterial);
            }
        }

        private void AddVoxel(Vector3Int position, Material mat)
        {
            Voxel voxel = new Voxel {position = position, material = mat.name, highlightedFace = HighlightedFace.NONE};
            var action = new AddVoxelAction(grid, voxel);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
