/*
 * Mirrors the whole voxel grid across the given axis as one undoable MirrorAction, then rebuilds
 * the view; it needs no raycast.
 */
using Data;
using UnityEngine;
using VoxelEditor.Actions;

namespace VoxelEditor.JALLELIXTools
{
    public class MirrorTool : VoxelTool
    {
        public MirrorTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask,
            view)
        {
        }

        public void Mirror(MirrorAxis axis)
        {
            var action = new MirrorAction(grid, axis);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
