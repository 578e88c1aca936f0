/*
 * Makes buttons under one parent act as a group, where activating one deactivates the others.
 * Start collects the sibling components under highlightGroupParent and applies the current state.
 * Setting IsActive swaps the button sprite and label color, and an active button switches every
 * sibling off.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Toggle
{
    public class SettingsButtonHighlight : MonoBehaviour
    {
        public Transform highlightGroupParent;

        [SerializeField] private Sprite active;
        [SerializeField] private Sprite inactive;

        [SerializeField] private Color activeFontColor;
        [SerializeField] private Color inactiveFontColor;

        [SerializeField] private bool isActive;

        [SerializeField] private TMP_Text text;

        private Button btn;
        private List<SettingsButtonHighlight> other;

        private void Start()
        {
            btn = GetComponent<Button>();
            other = new List<SettingsButtonHighlight>();
            // Only direct children of the parent are considered.
            foreach (Transform t in highlightGroupParent)
            {
                if (t.gameObject.TryGetComponent(out SettingsButtonHighlight s) && s != this)
                {
                    other.Add(s);
                }
            }

            Change();
        }

        public bool IsActive
        {
            get => isActive;
            // Setting IsActive before Start only stores the value, because Change returns while
            // btn is still null; Start then applies it.
            set
            {
                isActive = value;
                Change();
            }
        }

        private void DeactivateOther()
        {
            foreach (var o in other)
            {
                o.IsActive = false;
            }
        }

        private void Change()
        {
            if (btn == null) return;
            btn.image.sprite = IsActive ? active : inactive;
            if (text != null)
            {
                text.color = IsActive ? activeFontColor : inactiveFontColor;
            }

            // Siblings being switched off return here, so deactivation does not cascade back.
            if (!IsActive) return;
            DeactivateOther();
        }

        public void Toggle()
        {
            // Toggling an active button off leaves no button in the group active.
            IsActive = !IsActive;
        }
    }
}
