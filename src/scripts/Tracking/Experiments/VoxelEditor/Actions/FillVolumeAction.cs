using Data;
using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// The empty cells of the box between start and end get a voxel of the material.
    /// </summary>
    public class FillVolumeAction : GridAction
    {
        private readonly string material;
        private readonly Vector3Int start;
        private readonly Vector3Int end;

        public FillVolumeAction(VoxelGrid grid, string material, Vector3Int start, Vector3Int end) : base(grid)
        {
            this.material = material;
            this.start = start;
            this.end = end;
        }

        protected override void Apply()
        {
            foreach (var pos in Box(start, end))
            {
                if (!grid.GetVoxelUnchecked(pos).HasValue)
                    Set(pos, NewVoxel(pos, material));
            }
        }

        public override string GetName()
        {
            return "Fill Volume";
        }
    }
}
