using System.Collections.Generic;
using Data;
using TalreVan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI {
    public class Cursor : MonoBehaviour {
        [SerializeField] private Image i;
        [SerializeField] private LayerMask voxelModelLayerMask;
        
        /// <summary>
        /// The list is reused every frame. RaycastAll clears and refills it.
        /// </summary>
        private List<RaycastResult> casts;
        private EventSystem current;
        private Camera cam;

        private void Start() {
            current = EventSystem.current;
            cam = Camera.main;
            casts = new List<RaycastResult>();
            Scale();
        }

        /// <summary>
        /// Scales the cursor to the saved settings.
        /// </summary>
        public void Scale() {
            transform.localScale = Vector3.one * Configuration.Instance.Settings.CursorScale;
        }

        private void Update() {
            //shows the progresser if we are over a clickable ui element
            i.fillAmount = IsOverClickable() ? InputController.Instance.ActiveInputProvider.ClickProgress : 0;
        }

        //checks if the cursor is over a ui element or a voxel cube
        private bool IsOverClickable(){

            var screenPoint = InputController.Instance.ActiveInputProvider.Position;
            
            //checks for voxel hit
            if (Physics.Raycast(cam.ScreenPointToRay(screenPoint), out var hit, 200.0f, voxelModelLayerMask)) {
                return true;
            }
            
            //checks for ui element hit 
            PointerEventData pointerEventData = new PointerEventData(current) {
                dragging = false,
                delta = Vector2.zero,
                position = screenPoint
                
            };
            current.RaycastAll(pointerEventData, casts);
            
            // Hits are walked in raycast order. Progress is sent to every hit until the first
            // clickable one, and later hits get nothing.
            foreach (var cast in casts) {
                //shows progress bar under every uiobject
                var go = cast.gameObject;
                foreach (var progresser in go.GetComponentsInChildren<IProgressReceiver>()) {
                    progresser.Receive(InputController.Instance.ActiveInputProvider.ClickProgress);
                }
                
                //shows the cursor when we are hovering above a clickable element
                if (go.TryGetComponent<IPointerClickHandler>(out _)){
                    return true;
                }
            }
            
            return false;
        }
    }
}
