using Data;
using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// Every cell of the box between start and end becomes a voxel of the material.
    /// </summary>
    public class AddVolumeAction : GridAction
    {
        private readonly string material;
        private readonly Vector3Int start;
        private readonly Vector3Int end;

        public AddVolumeAction(VoxelGrid grid, string material, Vector3Int start, Vector3Int end) : base(grid)
        {
            this.material = material;
            this.start = start;
            this.end = end;
        }

        protected override void Apply()
        {
            foreach (var pos in Box(start, end))
                Set(pos, NewVoxel(pos, material));
        }

        public override string GetName()
        {
            return "Add Volume";
        }
    }
}
