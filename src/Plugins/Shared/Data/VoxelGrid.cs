/*
 * Stores a model as a dense 3D array of nullable voxels indexed by position, where null is an
 * empty cell. The Unchecked methods index the array directly, so a position outside dimension
 * throws IndexOutOfRangeException; callers have to stay in range. ToString collects the filled
 * cells into VoxelSaveFormat and serializes it with JsonUtility.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// The voxels of a model: one cell for each position of a box of <see cref="dimension"/>.
    /// </summary>
    public class VoxelGrid
    {
        /// <summary>
        /// The array is sized once, in the constructor. Assigning a new dimension later does not
        /// resize it and only changes what ToString writes.
        /// </summary>
        public Vector3Int dimension;

        private readonly Voxel?[,,] voxels;

        public VoxelGrid(Vector3Int dimension)
        {
            this.dimension = dimension;
            voxels = new Voxel?[dimension.x, dimension.y, dimension.z];
        }

        public Voxel? GetVoxelUnchecked(int x, int y, int z)
        {
            return voxels[x, y, z];
        }

        public Voxel? GetVoxelUnchecked(Vector3Int pos)
        {
            return voxels[pos.x, pos.y, pos.z];
        }

        public void AddVoxelUnchecked(Voxel voxel)
        {
            voxels[voxel.position.x, voxel.position.y, voxel.position.z] = voxel;
        }

        public void AddVoxelUnchecked(Vector3Int pos, Material material)
        {
            // The voxel keeps only the material's name, and a newly added voxel has no highlighted
            // face.
            AddVoxelUnchecked(new Voxel {position = pos, material = material.name, highlightedFace = HighlightedFace.NONE});
        }

        public void RemoveVoxelUnchecked(Vector3Int pos)
        {
            voxels[pos.x, pos.y, pos.z] = null;
        }

        // marks one face of the voxel at pos (NONE clears it)
        public void HighlightFace(Vector3Int pos, HighlightedFace face)
        {
            // An empty cell is left as it is.
            var voxel = GetVoxelUnchecked(pos);
            if (!voxel.HasValue)
                return;
            // Voxel is a struct, so the copy is changed and written back; changing it in place
            // would not reach the array.
            var v = voxel.Value;
            v.highlightedFace = face;
            AddVoxelUnchecked(v);
        }

        public static HighlightedFace DirectionToFace(Vector3 direction)
        {
            // Index i of the face enum matches VoxelMesh.directions[i], so the two orders must
            // agree. A direction equal to none of the first NONE entries gives NONE.
            for (int i = 0; i < (int) HighlightedFace.NONE; i++)
            {
                if (direction == VoxelMesh.directions[i])
                    return (HighlightedFace) i;
            }
            return HighlightedFace.NONE;
        }

        // the .ebiv file
        public override string ToString()
        {
            var list = new List<Voxel>();
            // foreach over a 3D array changes z fastest and x slowest, which sets the order of the
            // saved list.
            foreach (var voxel in voxels)
            {
                if (voxel.HasValue)
                    list.Add(voxel.Value);
            }
            return JsonUtility.ToJson(new VoxelSaveFormat {dimension = dimension, voxels = list});
        }
    }
}
