using TalreVan;
using UnityEngine;

namespace UI {
    public class SetPositionToPointer : MonoBehaviour {
        private InputController input;
        private Camera mainCamera;

        private void Start() {
            input = InputController.Instance;
            mainCamera = Camera.main;
        }

        private void Update() {
            //places the game object one unit from the camera in the direction of the pointer
            Ray ray = mainCamera.ScreenPointToRay(input.ActiveInputProvider.Position);
            // The ray direction has unit length, so the object sits exactly one unit in front of
            // the camera.
            transform.position = mainCamera.transform.position + ray.direction;
        }
    }
}
