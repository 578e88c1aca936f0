/*
 * Turns or orbits this object a small step per call, and each of the four direction methods picks
 * a plain rotation or an orbit by useOrbitRotation. A plain rotation turns this transform by
 * rotationSpeed degrees per second, or turns its parent the opposite way. An orbit moves the
 * object over a sphere around the origin, using spherical coordinates cached in Awake and updated
 * on each call. After each orbit step the object faces its parent, and the up and down buttons are
 * enabled from the polar limits.
 */
using TalreVan;
using UnityEngine;
using UnityEngine.UI;

namespace Util {
    public class RotateGameObject : MonoBehaviour {
        public float rotationSpeed = 30f; // dps
        public bool rotatateAroundParent = false;
        public bool useOrbitRotation = false;
        public Button rotateUpButton;
        public Button rotateDownButton;
        // Spherecoordinates, r, phi, theta
        private Vector3 sphereCoordinates;

        private void Awake() {
            sphereCoordinates = this.CartesianToSphere(transform.position);
        }
        
        public void RotateDown(){
            if (this.useOrbitRotation) {
                this.Orbit(Vector3.up);
            } else {
                this.Rotate(Vector3.right, Space.Self);
            }
        }
         public void RotateUp(){
             
            if (this.useOrbitRotation) {
                this.Orbit(-Vector3.up);
            } else {
                this.Rotate(Vector3.left, Space.Self);
            }
        }

         public void RotateRight(){
            if (this.useOrbitRotation) {
                this.Orbit(-Vector3.forward);
            } else {
                this.Rotate(Vector3.up, Space.World);
            }
        }
         public void RotateLeft(){
             
            if (this.useOrbitRotation) {
                this.Orbit(Vector3.forward);
            } else {
                this.Rotate(Vector3.down, Space.World);
            }
        }

        private void Rotate(Vector3 axis, Space space) {
            if(!enabled) return;
            float direction = this.rotatateAroundParent ? -1 : 1;
            Transform t = this.rotatateAroundParent ? transform.parent : this.transform;
            // Each call turns by rotationSpeed × deltaTime degrees, for example 30 × 0.02 s = 0.6
            // degrees.
            t.Rotate(direction * axis * this.rotationSpeed * Time.deltaTime, space);
        }

        private void Orbit(Vector3 direction){
            if(!enabled) return;
            this.sphereCoordinates += direction * this.rotationSpeed * Mathf.Deg2Rad * Time.deltaTime;
            // Clamping the polar angle keeps the object off the poles, where the view direction
            // would be parallel to Vector3.up.
            this.sphereCoordinates.y =
                    Mathf.Clamp(this.sphereCoordinates.y, 0.001f, Mathf.PI - 0.001f);
            // The radius is read again from the current position, so a distance changed between
            // calls is kept.
            this.sphereCoordinates.x =
                this.transform.position.magnitude;
            this.transform.position = this.SphereToCartesian(this.sphereCoordinates);
            this.transform.LookAt(this.transform.parent, Vector3.up);

            // At a limit the clamp leaves y exactly on it, so the strict comparison turns the
            // matching button off.
            this.rotateUpButton.interactable = sphereCoordinates.y > 0.001f;
            this.rotateDownButton.interactable = sphereCoordinates.y < Mathf.PI - 0.001f;
        }

        private Vector3 SphereToCartesian(Vector3 sphere) {
            Vector3 res = new Vector3() {
                z = sphere.x * Mathf.Sin(sphere.y) * Mathf.Cos(sphere.z),
                x = sphere.x * Mathf.Sin(sphere.y) * Mathf.Sin(sphere.z),
                y = sphere.x * Mathf.Cos(sphere.y),
            };
            
            return res;
        }

        private Vector3 CartesianToSphere(Vector3 cartesian) {
            Vector3 res = new Vector3();
            res.x = cartesian.magnitude;
            res.y = Mathf.Acos(cartesian.y / res.x);
            
            
            // For example, (1, 0, 1) gives r = √2, a polar angle of acos(0) = π/2 and an azimuth
            // of atan(1) = π/4; a negative x with a positive z adds 2π so the azimuth stays
            // positive.
            if (cartesian.z > 0 && cartesian.x >= 0) {
                res.z = Mathf.Atan(cartesian.x / cartesian.z);
            } else if (cartesian.z > 0 && cartesian.x < 0) {
                res.z = Mathf.Atan(cartesian.x / cartesian.z) + Mathf.PI * 2;
            } else {
                res.z = Mathf.Atan(cartesian.x / cartesian.z) + Mathf.PI ;
            }
            
            return res;
        }
    }
}
