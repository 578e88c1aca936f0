using Data;
using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// A cylinder of voxels: discs of the radius around the axis through start, height cells along dir.
    /// </summary>
    public class CreateCylinderAction : GridAction
    {
        private readonly string material;
        private readonly int radius;
        private readonly int height;
        private readonly Vector3Int dir;
        private readonly Vector3Int start;

        public CreateCylinderAction(VoxelGrid grid, string material, int radius, int height, Vector3Int dir,
            Vector3Int start) : base(grid)
        {
            this.material = material;
            this.radius = radius;
            this.height = height;
            this.dir = dir;
            this.start = start;
        }

        protected override void Apply()
        {
            var reach = Vector3Int.one * (radius + height);
            foreach (var pos in Box(start - reach, start + reach))
            {
                var d = pos - start;
                int along = d.x * dir.x + d.y * dir.y + d.z * dir.z;
                if (along >= 0 && along < height && d.x * d.x + d.y * d.y + d.z * d.z - along * along <= radius * radius)
                    Set(pos, NewVoxel(pos, material));
            }
        }

        public override string GetName()
        {
            return "Create Cylinder";
        }
    }
}
