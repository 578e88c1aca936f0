/*
 * Shows a submenu object only while it is both active and not locked; setting either Active or
 * Locked recomputes the GameObject's active state. Start applies activeOnStart. Toggle flips only
 * the active part, so a locked submenu stays hidden until it is unlocked.
 */
using UnityEngine;

namespace UI.Toggle
{
    public class ToggleSubmenu : MonoBehaviour, ILockable, IActivatable
    {
        [SerializeField] private bool activeOnStart = false;
        private bool locked = false;
        private bool active = true;

        private void Start()
        {
            Active = activeOnStart;
        }

        public bool Locked {
            get => locked;
            set {
                locked = value;
                gameObject.SetActive(!locked && active);
            }
        }

        public bool Active {
            get => active;
            set {
                active = value;
                gameObject.SetActive(!locked && active);
            }
        }

        public void Toggle()
        {
            Active = !Active;
        }
    }
}
