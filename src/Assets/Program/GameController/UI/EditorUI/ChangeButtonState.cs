/*
 * Keeps a button's interactable state, label colour and border in step with two flags, Active and
 * Locked. The button is usable only when it is active and not locked, and setting either property
 * recomputes all three through ChangeState.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.EditorUI
{
    public class ChangeButtonState : MonoBehaviour, IActivatable, ILockable
    {
        private bool active = true;
        [SerializeField] private GameObject border;

        private Color enabledColor;
        private Color disabledColor;
        private TMP_Text text;

        private Button btn;
        private bool locked;

        private void Awake()
        {
            btn = GetComponent<Button>();
            text = btn.GetComponentInChildren<TMP_Text>();

            if (text != null)
            {
                // The disabled colour is the label's own colour with the alpha of the button's
                // disabled tint, so dimming keeps the hue.
                enabledColor = text.color;
                disabledColor = text.color;
                disabledColor.a = btn.colors.disabledColor.a;
            }
        }

        private void ChangeState()
        {
            btn.interactable = !locked && active;

            if (text != null)
            {
                text.color = !locked && active ? enabledColor : disabledColor;
            }

            // The border is only ever hidden here and never shown again, so other code must
            // re-show it once the button is usable.
            if (!btn.interactable && border != null)
            {
                border.SetActive(false);
            }
        }

        public bool Active
        {
            get => active;
            set
            {
                active = value;
                ChangeState();
            }
        }
        public bool Locked
        {
            get => locked; set
            {
                locked = value;
                ChangeState();
            }
        }
    }
}
