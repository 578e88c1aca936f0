/*
 * Holds the parts of a dialog's canvas and lets callers fill them in: title, body text, button
 * captions and icons, which buttons show, and a black backdrop. Awake attaches one listener per
 * button that raises OnOk or OnCancel. Each listener reads the event when the click happens, so
 * handlers that callers add after Awake still run. A click that comes before any handler is added
 * does nothing.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Dialogs
{
    public class DialogCanvas : MonoBehaviour
    {
        [SerializeField] private TMP_Text title;
        [SerializeField] private TMP_Text text;
        [SerializeField] private Button okButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private TMP_Text okButtonText;
        [SerializeField] private TMP_Text cancelButtonText;
        [SerializeField] private TMP_Text okButtonIcon;
        [SerializeField] private TMP_Text cancelButtonIcon;
        [SerializeField] private GameObject blackBackground;

        public event Action OnOk;
        public event Action OnCancel;

        private void Awake()
        {
            okButton.onClick.AddListener(() => OnOk?.Invoke());
            cancelButton.onClick.AddListener(() => OnCancel?.Invoke());
        }

        public void SetTitle(string t)
        {
            title.text = t;
        }

        public void SetText(string t)
        {
            text.text = t;
        }

        public void SetButtonType(DialogButtonType type)
        {
            // Only CANCEL hides the OK button and only OK hides the cancel button, so any other
            // button type shows both.
            okButton.gameObject.SetActive(type != DialogButtonType.CANCEL);
            cancelButton.gameObject.SetActive(type != DialogButtonType.OK);
        }

        public void SetOkBtnText(string t)
        {
            okButtonText.text = t;
        }

        public void SetCancelBtnText(string t)
        {
            cancelButtonText.text = t;
        }

        public void SetOkIcon(string unicode)
        {
            okButtonIcon.text = unicode;
        }

        public void SetCancelIcon(string unicode)
        {
            cancelButtonIcon.text = unicode;
        }

        public void ShowBlackBackground()
        {
            blackBackground.SetActive(true);
        }
    }
}
