using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// An action that changes cells of a grid. Execute records every change so that Undo restores the grid
    /// and a later Execute (redo) does the same work again; the added and removed voxels are counted.
    /// </summary>
    public abstract class GridAction : IAction
    {
        protected readonly VoxelGrid grid;

        private readonly List<(Vector3Int pos, Voxel? before, Voxel? after)> changes =
            new List<(Vector3Int, Voxel?, Voxel?)>();

        protected GridAction(VoxelGrid grid)
        {
            this.grid = grid;
        }

        public void Execute()
        {
            changes.Clear();
            Apply();
        }

        public void Undo()
        {
            for (int i = changes.Count - 1; i >= 0; i--)
            {
                Write(changes[i].pos, changes[i].before);
                Count(changes[i].before, changes[i].after, -1);
            }
            changes.Clear();
        }

        public abstract string GetName();

        protected abstract void Apply();

        // puts the voxel (or nothing) at pos
        protected void Set(Vector3Int pos, Voxel? voxel)
        {
            var before = grid.GetVoxelUnchecked(pos);
            if (!before.HasValue && !voxel.HasValue)
                return;
            Write(pos, voxel);
            changes.Add((pos, before, voxel));
            Count(before, voxel, 1);
        }

        protected static Voxel NewVoxel(Vector3Int pos, string material)
        {
            return new Voxel {position = pos, material = material, highlightedFace = HighlightedFace.NONE};
        }

        // the cells of the box between two corners (inclusive, either order) that lie inside the grid
        protected IEnumerable<Vector3Int> Box(Vector3Int a, Vector3Int b)
        {
            var d = grid.dimension;
            for (int x = Math.Max(Math.Min(a.x, b.x), 0); x <= Math.Min(Math.Max(a.x, b.x), d.x - 1); x++)
            for (int y = Math.Max(Math.Min(a.y, b.y), 0); y <= Math.Min(Math.Max(a.y, b.y), d.y - 1); y++)
            for (int z = Math.Max(Math.Min(a.z, b.z), 0); z <= Math.Min(Math.Max(a.z, b.z), d.z - 1); z++)
                yield return new Vector3Int(x, y, z);
        }

        private void Write(Vector3Int pos, Voxel? voxel)
        {
            if (voxel.HasValue)
                grid.AddVoxelUnchecked(voxel.Value);
            else
                grid.RemoveVoxelUnchecked(pos);
        }

        private static void Count(Voxel? before, Voxel? after, int sign)
        {
            if (!before.HasValue && after.HasValue)
                Configuration.Instance.AddedVoxel += sign;
            else if (before.HasValue && !after.HasValue)
                Configuration.Instance.RemovedVoxel += sign;
        }
    }
}
