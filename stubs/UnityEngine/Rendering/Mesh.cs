// Stand-in for Unity's UnityEngine.Mesh (the engine is not on this machine): plain vertex and index data.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        // one index buffer; each sub-mesh is a range of it
        int[] indices = new int[0];
        List<SubMeshDescriptor> subMeshes = new List<SubMeshDescriptor> { new SubMeshDescriptor(0, 0) };

        /// <summary>
        /// These getters return the stored array itself, so writing into it changes the mesh,
        /// unlike Unity, which returns a copy of vertices, normals and uv on each get.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public IndexFormat indexFormat { get; set; }

        public int[] triangles
        {
            get => subMeshes.SelectMany((s, i) => GetTriangles(i)).ToArray();
            set { indices = (int[])value.Clone(); subMeshes = new List<SubMeshDescriptor> { new SubMeshDescriptor(0, indices.Length) }; }
        }

        public int subMeshCount
        {
            get => subMeshes.Count;
            set
            {
                while (subMeshes.Count > value) subMeshes.RemoveAt(subMeshes.Count - 1);
                while (subMeshes.Count < value) subMeshes.Add(new SubMeshDescriptor(indices.Length, 0));
            }
        }

        public void SetSubMesh(int index, SubMeshDescriptor desc, MeshUpdateFlags flags = MeshUpdateFlags.Default) => subMeshes[index] = desc;
        public int[] GetTriangles(int submesh) => indices.Skip(subMeshes[submesh].indexStart).Take(subMeshes[submesh].indexCount).ToArray();

        // each vertex gets the sum of its triangles' face normals, made unit length
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < indices.Length; i += 3)
            {
                int a = indices[i], b = indices[i + 1], c = indices[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]).normalized;
                n[a] += f; n[b] += f; n[c] += f;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }

        // copies every instance's vertices through its matrix; its sub-mesh's triangles become one sub-mesh each, or one in all when merged
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var t = new List<Vector2>(); var idx = new List<int>();
            var subs = new List<SubMeshDescriptor>();
            foreach (CombineInstance c in combine)
            {
                Matrix4x4 m = useMatrices ? c.transform : Matrix4x4.identity;
                int start = idx.Count;
                idx.AddRange(c.mesh.GetTriangles(c.subMeshIndex).Select(i => i + v.Count));
                subs.Add(new SubMeshDescriptor(start, idx.Count - start));
                v.AddRange(c.mesh.vertices.Select(m.MultiplyPoint3x4));
                n.AddRange(c.mesh.normals.Select(x => m.MultiplyVector(x).normalized));
                t.AddRange(c.mesh.uv);
            }
            vertices = v.ToArray(); normals = n.ToArray(); uv = t.ToArray(); indices = idx.ToArray();
            subMeshes = mergeSubMeshes ? new List<SubMeshDescriptor> { new SubMeshDescriptor(0, indices.Length) } : subs;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Returns sharedMesh, making a new mesh only when none is set, unlike Unity, which gives
        /// the filter its own copy of a shared mesh on first access.
        /// </summary>
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }
}
