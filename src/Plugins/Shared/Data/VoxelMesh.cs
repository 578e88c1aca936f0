using System.Collections.Generic;
using UnityEngine;
using VoxelEditor.Util;

namespace Data
{
    /// <summary>
    /// The visible surface of a <see cref="VoxelGrid"/>: per material, meshes of the faces that border an empty cell.
    /// </summary>
    public class VoxelMesh
    {
        // one per HighlightedFace, in its order
        public static readonly Vector3[] directions =
        {
            Vector3.forward, Vector3.right, Vector3.back, Vector3.left, Vector3.up, Vector3.down, Vector3.zero
        };

        private const int MaxVertices = 65535;
        private const string HighlightMaterial = "Highlight";

        public List<List<Mesh>> meshs = new List<List<Mesh>>();
        public List<Material> materials = new List<Material>();

        private class Part
        {
            public readonly List<Mesh> meshes = new List<Mesh>();
            public readonly List<Vector3> vertices = new List<Vector3>();
            public readonly List<int> triangles = new List<int>();
            public readonly List<Vector2> uv = new List<Vector2>();

            public void Flush()
            {
                if (vertices.Count == 0)
                    return;
                var mesh = new Mesh {vertices = vertices.ToArray(), triangles = triangles.ToArray(), uv = uv.ToArray()};
                mesh.RecalculateNormals();
                meshes.Add(mesh);
                vertices.Clear();
                triangles.Clear();
                uv.Clear();
            }
        }

        public void UpdateMesh(VoxelGrid grid, float scale)
        {
            // the meshes of the update before are shown no more: released
            foreach (var list in meshs)
            foreach (var mesh in list)
                Object.Destroy(mesh);
            meshs = new List<List<Mesh>>();
            materials = new List<Material>();
            var parts = new Dictionary<string, Part>();

            for (int x = 0; x < grid.dimension.x; x++)
            for (int y = 0; y < grid.dimension.y; y++)
            for (int z = 0; z < grid.dimension.z; z++)
            {
                var voxel = grid.GetVoxelUnchecked(x, y, z);
                if (!voxel.HasValue)
                    continue;
                var center = VoxelUtil.VoxelPositionToUnityPosition(new Vector3Int(x, y, z));

                for (int i = 0; i < (int) HighlightedFace.NONE; i++)
                {
                    var n = directions[i];
                    var next = new Vector3Int(x + (int) n.x, y + (int) n.y, z + (int) n.z);
                    if (VoxelUtil.IsValidVoxelPosition(next, grid.dimension) && grid.GetVoxelUnchecked(next).HasValue)
                        continue;

                    var name = voxel.Value.highlightedFace == (HighlightedFace) i ? HighlightMaterial : voxel.Value.material;
                    if (!parts.TryGetValue(name, out var part))
                    {
                        part = parts[name] = new Part();
                        meshs.Add(part.meshes);
                        materials.Add(Resources.Load<Material>("Materials/" + name));
                    }
                    if (part.vertices.Count + 4 > MaxVertices)
                        part.Flush();
                    AddQuad(part, center, n, scale / 2);
                }
            }

            foreach (var part in parts.Values)
                part.Flush();
        }

        // a square facing n, clockwise seen from outside
        private static void AddQuad(Part part, Vector3 center, Vector3 n, float half)
        {
            var u = n.y != 0 ? Vector3.right : Vector3.up;
            var v = Vector3.Cross(n, u);
            var c = center + n * half;
            int start = part.vertices.Count;

            part.vertices.Add(c + (-u - v) * half);
            part.vertices.Add(c + (u - v) * half);
            part.vertices.Add(c + (u + v) * half);
            part.vertices.Add(c + (-u + v) * half);
            part.uv.Add(new Vector2(0, 0));
            part.uv.Add(new Vector2(1, 0));
            part.uv.Add(new Vector2(1, 1));
            part.uv.Add(new Vector2(0, 1));
            part.triangles.AddRange(new[] {start, start + 1, start + 2, start, start + 2, start + 3});
        }
    }
}
