// Stand-in for Unity's UnityEngine.Physics, Collider, BoxCollider and RaycastHit (the engine is not on this machine): rays against box colliders only.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);

        // the nearest box on the mask's layers that the ray enters within maxDistance (a box the ray starts in is not hit, as in Unity)
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                // in the box's local space the ray is o + t * d with t still the world distance
                Matrix4x4 w2l = box.transform.worldToLocalMatrix;
                Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float lo = box.center[i] - box.size[i] / 2, hi = lo + box.size[i];
                    if (d[i] == 0) { if (o[i] < lo || o[i] > hi) exit = float.NegativeInfinity; continue; }
                    float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                    if (System.Math.Min(t1, t2) > enter) { enter = System.Math.Min(t1, t2); axis = i; }
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (axis < 0 || enter < 0 || enter > exit || enter > maxDistance || enter >= hitInfo.distance) continue;
                // a face normal goes to world space through the transpose of worldToLocal: the row of the axis
                float sign = d[axis] > 0 ? -1 : 1;
                Vector3 n = axis == 0 ? new Vector3(w2l.m00, w2l.m01, w2l.m02) : axis == 1 ? new Vector3(w2l.m10, w2l.m11, w2l.m12) : new Vector3(w2l.m20, w2l.m21, w2l.m22);
                hitInfo = new RaycastHit { point = ray.GetPoint(enter), normal = (n * sign).normalized, distance = enter, collider = box };
            }
            if (hitInfo.collider != null) return true;
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
