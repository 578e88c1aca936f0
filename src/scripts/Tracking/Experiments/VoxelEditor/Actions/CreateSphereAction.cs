using Data;
using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// The cells within the radius of the centre become voxels of the material.
    /// </summary>
    public class CreateSphereAction : GridAction
    {
        private readonly Vector3Int center;
        private readonly int radius;
        private readonly string material;

        public CreateSphereAction(Vector3Int center, int radius, string material, VoxelGrid grid) : base(grid)
        {
            this.center = center;
            this.radius = radius;
            this.material = material;
        }

        protected override void Apply()
        {
            foreach (var pos in Box(center - Vector3Int.one * radius, center + Vector3Int.one * radius))
            {
                var d = pos - center;
                if (d.x * d.x + d.y * d.y + d.z * d.z <= radius * radius)
                    Set(pos, NewVoxel(pos, material));
            }
        }

        public override string GetName()
        {
            return "Create Sphere";
        }
    }
}
