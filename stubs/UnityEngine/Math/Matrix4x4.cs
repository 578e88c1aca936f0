// Stand-in for Unity's UnityEngine.Matrix4x4 (the engine is not on this machine).
using System;
using N = System.Numerics.Matrix4x4;

namespace UnityEngine
{
    // mRC is row R, column C; points are column vectors as in Unity.
    // System.Numerics holds the transpose (row vectors), so the work is handed to it.
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };

        N ToN() => new N(m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33);
        static Matrix4x4 From(N i) => new Matrix4x4 { m00 = i.M11, m10 = i.M12, m20 = i.M13, m30 = i.M14, m01 = i.M21, m11 = i.M22, m21 = i.M23, m31 = i.M24,
            m02 = i.M31, m12 = i.M32, m22 = i.M33, m32 = i.M34, m03 = i.M41, m13 = i.M42, m23 = i.M43, m33 = i.M44 };

        public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) =>
            From(N.CreateScale(s.x, s.y, s.z) * N.CreateFromQuaternion(new System.Numerics.Quaternion(q.x, q.y, q.z, q.w)) * N.CreateTranslation(p.x, p.y, p.z));

        public Matrix4x4 inverse => N.Invert(ToN(), out N i) ? From(i) : new Matrix4x4();

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => From(b.ToN() * a.ToN());

        public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(m03, m13, m23);
        public Vector3 MultiplyVector(Vector3 v) => new Vector3(
            m00 * v.x + m01 * v.y + m02 * v.z,
            m10 * v.x + m11 * v.y + m12 * v.z,
            m20 * v.x + m21 * v.y + m22 * v.z);
    }
}
