/*
 * Gives radio-button style selection among all SelectionHandlers whose GameObjects share this
 * object's tag: a click selects this one and deselects the others. Nothing can be selected while
 * the handler is locked or inactive. Deactivating deselects it, and unlocking restores a selection
 * that was held when it was locked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.EditorUI
{
    public class SelectionHandler : MonoBehaviour, IPointerClickHandler, IActivatable, ILockable
    {
        public UnityEvent OnSelected;
        public UnityEvent OnDeselected;

        [SerializeField] private bool selectOnStart;

        private bool selected;
        public bool IsSelected => selected;

        private List<SelectionHandler> others;
        private Button btn;

        private bool locked;
        private bool wasSelected;
        private bool active = true;

        private void Start()
        {
            // The peer list is built once in Start, so handlers created later, or whose tag
            // changes afterwards, are not included.
            var all = FindObjectsOfType<SelectionHandler>();
            others = new List<SelectionHandler>();

            foreach (var item in all)
            {
                if (item.gameObject.CompareTag(gameObject.tag) && item.gameObject != gameObject)
                {
                    others.Add(item);
                }
            }

            btn = GetComponent<Button>();

            if (selectOnStart)
            {
                Select();
            }
        }

        public void Select()
        {
            if (locked || !active)
                return;

            // Select does not clear peers; only a pointer click does. Selecting through
            // selectOnStart or a direct call therefore leaves the peers as they are.
            OnSelected.Invoke();
            selected = true;
        }

        public void Deselect()
        {
            OnDeselected.Invoke();
            selected = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (locked || !active)
                return;

            Select();

            foreach (var item in others)
            {
                item.Deselect();
            }
        }

        public bool Active
        {
            get => active; set
            {
                active = value;
                if (!active)
                {
                    Deselect();
                }
            }
        }

        public bool Locked
        {
            get => locked;
            set
            {
                locked = value;
                // wasSelected records the selection on every assignment. Example: while selected,
                // Locked = true stores true; Locked = false then calls Select and stores the new
                // state.
                if (!locked && wasSelected)
                {
                    Select();
                }
                wasSelected = selected;
            }
        }
    }
}
