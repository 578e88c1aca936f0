/*
 * Deletes the voxel whose cube a ray hits, as an undoable RemoveVoxelAction, then rebuilds the
 * view. The sound is played once the target cell passes the bounds and origin checks, before the
 * cell is looked up.
 */
using Data;
using UnityEngine;
using VoxelEditor.Actions;
using VoxelEditor.Util;

namespace VoxelEditor.JALLELIXTools
{
    public class RemoveTool : VoxelTool
    {
        public RemoveTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask, view)
        {
        }

        public void TryRemoveVoxel(Ray r)
        {
            if (!Physics.Raycast(r, out var hit, 200, voxelModelLayerMask))
            {
                return;
            }

            var hitVoxel = VoxelUtil.UnityPositionToVoxelPosition(hit.transform.position);
            // The cell containing the world origin cannot be removed. In a 4-wide grid this is
            // cell 1, because the half-way point rounds down.
            var zero = VoxelUtil.UnityPositionToVoxelPosition(Vector3.zero);

            if (!VoxelUtil.IsValidVoxelPosition(hitVoxel, config.Settings.GridDimension) || hitVoxel == zero)
            {
                return;
            }

            PlaySound(SoundType.REMOVE_VOXEL);
            RemoveVoxel(hitVoxel);
        }

        private void RemoveVoxel(Vector3Int position)
        {
            var voxel = grid.GetVoxelUnchecked(position);
            if (!voxel.HasValue)
                return;
            var action = new RemoveVoxelAction(grid, voxel.Value);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
