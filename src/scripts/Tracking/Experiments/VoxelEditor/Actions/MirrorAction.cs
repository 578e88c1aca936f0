using Data;
using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// Mirrors one half of the grid onto the other across the middle plane normal to the axis:
    /// X, Y, Z copy the lower half onto the upper, RX, RY, RZ the upper onto the lower.
    /// </summary>
    public class MirrorAction : GridAction
    {
        private readonly MirrorAxis axis;

        public MirrorAction(VoxelGrid grid, MirrorAxis axis) : base(grid)
        {
            this.axis = axis;
        }

        protected override void Apply()
        {
            int k = (int) axis % 3;
            bool reverse = axis >= MirrorAxis.RX;
            var dim = grid.dimension;
            int n = k == 0 ? dim.x : k == 1 ? dim.y : dim.z;

            foreach (var pos in Box(Vector3Int.zero, dim - Vector3Int.one))
            {
                int c = k == 0 ? pos.x : k == 1 ? pos.y : pos.z;
                if ((reverse ? n - 1 - c : c) >= n / 2)
                    continue;
                var target = pos;
                if (k == 0) target.x = n - 1 - c;
                else if (k == 1) target.y = n - 1 - c;
                else target.z = n - 1 - c;

                var voxel = grid.GetVoxelUnchecked(pos);
                if (voxel.HasValue)
                {
                    var v = voxel.Value;
                    v.position = target;
                    Set(target, v);
                }
                else
                {
                    Set(target, null);
                }
            }
        }

        public override string GetName()
        {
            return "Mirror " + axis;
        }
    }
}
