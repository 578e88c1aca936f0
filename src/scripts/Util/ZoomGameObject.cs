/*
 * Moves the object along its forward axis, in or out, by zoomspeed × deltaTime per call (10 × 0.02
 * s = 0.2 units); a disabled component ignores calls.
 */
using UnityEngine;

namespace Util {
    public class ZoomGameObject : MonoBehaviour {
        [SerializeField] private float zoomspeed = 10f;

        public void ZoomIn() {
            if(!enabled) return;
            this.transform.position += transform.forward * (zoomspeed * Time.deltaTime);
        }

        public void ZoomOut() {
            if(!enabled) return;
            this.transform.position += -transform.forward * (zoomspeed * Time.deltaTime);
        }
    }
}
