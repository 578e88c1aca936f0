// Stand-in for Unity's UnityEngine.Rendering types the game names (the engine is not on this machine).
namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
    public enum MeshUpdateFlags { Default = 0 }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }

    public struct SubMeshDescriptor
    {
        public int indexStart, indexCount;
        public MeshTopology topology;

        public SubMeshDescriptor(int indexStart, int indexCount, MeshTopology topology = MeshTopology.Triangles)
        {
            this.indexStart = indexStart; this.indexCount = indexCount; this.topology = topology;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Only Triangles exists here; Unity also defines Quads, Lines, LineStrip and Points.
    /// </summary>
    public enum MeshTopology { Triangles = 0 }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }
}
