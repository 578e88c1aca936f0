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

        public void MirrorXAxis()
        {
            var action = new MirrorAction(grid, MirrorAxis.X);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
