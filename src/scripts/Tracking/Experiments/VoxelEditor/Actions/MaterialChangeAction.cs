using System.Collections.Generic;
using Data;
using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// Recolours the voxels of the old material: all of them, or only those at the given positions.
    /// </summary>
    public class MaterialChangeAction : GridAction
    {
        private readonly string oldMaterial;
        private readonly string newMaterial;
        private readonly List<Vector3Int> positions;

        public MaterialChangeAction(VoxelGrid grid, string oldMaterial, string newMaterial,
            List<Vector3Int> positions = null) : base(grid)
        {
            this.oldMaterial = oldMaterial;
            this.newMaterial = newMaterial;
            this.positions = positions;
        }

        protected override void Apply()
        {
            foreach (var pos in positions ?? Box(Vector3Int.zero, grid.dimension - Vector3Int.one))
            {
                var voxel = grid.GetVoxelUnchecked(pos);
                if (!voxel.HasValue || voxel.Value.material != oldMaterial)
                    continue;
                var v = voxel.Value;
                v.material = newMaterial;
                Set(pos, v);
            }
        }

        public override string GetName()
        {
            return "Change Material";
        }
    }
}
