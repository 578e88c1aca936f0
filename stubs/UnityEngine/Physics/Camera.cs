// Stand-in for Unity's UnityEngine.Camera (the engine is not on this machine): a perspective camera looking along its transform's forward, nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        // the enabled camera tagged "MainCamera"
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;

        // camera-space point at depth z seen at the screen point p (origin bottom left)
        Vector3 CameraSpace(Vector3 p, float z)
        {
            float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
            return new Vector3((2 * p.x / Screen.width - 1) * h * aspect, (2 * p.y / Screen.height - 1) * h, z);
        }

        // starts on the near plane, as in Unity
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = CameraSpace(pos, nearClipPlane);
            return new Ray(transform.position + transform.rotation * local, transform.rotation * local);
        }

        public Vector3 ScreenToWorldPoint(Vector3 pos) => transform.position + transform.rotation * CameraSpace(pos, pos.z);

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * l.z;
            return new Vector3((l.x / (h * aspect) + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
        }
    }
}
