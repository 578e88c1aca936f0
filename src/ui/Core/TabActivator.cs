/*
 * Activates the passed tab and deactivates every other listed tab; an object not in the list hides
 * them all.
 */
using UnityEngine;

namespace UI {
    public class TabActivator : MonoBehaviour {
        [SerializeField] private GameObject[] tabs;

        public void Activate(GameObject go) {
            foreach (var tab in tabs) {
                tab.SetActive(go.Equals(tab));
            }
        }
    }
}
