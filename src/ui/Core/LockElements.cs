using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI {
    public class LockElements : MonoBehaviour {
        [SerializeField] private String[] tagsToDisable;
        [SerializeField] private bool disableOnStart;
        /// <summary>
        /// Lock components are cached per object instance ID, so components added after first use
        /// are not seen.
        /// </summary>
        private Dictionary<int, ILockable[]> lockables;
        private List<GameObject> gos;

        private bool elementsEnabled;
        private void Awake() {
            gos = new List<GameObject>();
            lockables = new Dictionary<int, ILockable[]>();

            //disable all game objects with the tag to disable
            elementsEnabled = !disableOnStart;
            
            // FindObjectsOfType returns only active objects, so objects inactive at Awake are
            // never collected.
            var allGameObjs = FindObjectsOfType<GameObject>();

            foreach (var go in allGameObjs) {
                if (!ShouldBeDisabled(go)) continue;
                
                var lockable = go.GetComponents<ILockable>();
                this.lockables.Add(go.GetInstanceID(), lockable);
                this.gos.Add(go);
                
                if (go.CompareTag("Disable") || disableOnStart) {
                    this.Lock(go);
                }
            }
        }

        /// <summary>
        /// Toggles the "Disable" tagged elements.
        /// </summary>
        public void Toggle() {
            elementsEnabled = !elementsEnabled;

            foreach (var go in gos) {
                // "Disable"-tagged objects always stay locked. Every other collected object
                // follows the toggled state.
                ChangeLockableState(go, go.CompareTag("Disable") || !elementsEnabled);
            }
        }

        /// <summary>
        /// Locks the given <see cref="GameObject"/>.
        /// </summary>
        /// <param name="go">The <see cref="GameObject"/> to lock.</param>
        public void Lock(GameObject go) {
            ChangeLockableState(go, true);
        }
        
        /// <summary>
        /// Unlocks the given <see cref="GameObject"/>.
        /// </summary>
        /// <param name="go">The <see cref="GameObject"/> to unlock.</param>
        public void Unlock(GameObject go) {
            ChangeLockableState(go, false);
        }

        /// <summary>
        /// Locks all the elements with the "Disable" tag.
        /// </summary>
        public void LockAll() {
            foreach (var go in gos) {
                ChangeLockableState(go, true);
            }
        }

        //locks all buttons and sliders on a gameobject
        private void ChangeLockableState(GameObject go, bool b) {

            // Objects outside the collected list are cached on first use, so Lock and Unlock work
            // for any object.
            if (!this.lockables.ContainsKey(go.GetInstanceID())) {
                var lockable = go.GetComponents<ILockable>();
                this.lockables.Add(go.GetInstanceID(), lockable);
            }
            
            foreach (var lockable in this.lockables[go.GetInstanceID()]) {
                lockable.Locked = b;
            }
        }

        //checks if the given button should be disabled when the "lock all elements" button is pressed
        private bool ShouldBeDisabled(GameObject btn) {
            foreach (var tagToDisable in tagsToDisable) {
                if (btn.CompareTag(tagToDisable)) return true;
            }
            return false;
        }
    }
}
