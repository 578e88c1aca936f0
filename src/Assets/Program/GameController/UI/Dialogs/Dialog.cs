/*
 * Builds a dialog from one of three prefabs chosen by DialogType and reports the user's choice
 * through OnOk and OnCancel. A caller constructs a Dialog, can set button texts and icons,
 * subscribes to the events and then calls ShowDialog. ShowDialog instantiates the canvas, routes
 * the DialogCanvas button events back to this object, and applies only the overrides that were
 * set. When either button fires, the matching event is raised first and the canvas object is
 * destroyed afterwards.
 */
using UnityEngine;

namespace UI.Dialogs
{
    public class Dialog
    {
        #region Constant Fields

        private const string InformationPrefab = "InformationDialogCanvas";
        private const string WarningPrefab = "WarningDialogCanvas";
        private const string ErrorPrefab = "ErrorDialogCanvas";

        #endregion

        #region Class Members

        private readonly DialogType dialogType;
        private readonly DialogButtonType dialogButtonType;
        private GameObject canvasGo;
        
        private string okBtnText;
        private string cancelBtnText;

        private string okIcon;
        private string cancelIcon;

        #endregion

        public event System.Action OnOk;
        public event System.Action OnCancel;

        public Dialog(DialogType dialogType, DialogButtonType dialogButtonType)
        {
            this.dialogType = dialogType;
            this.dialogButtonType = dialogButtonType;
        }

        public void SetOkBtnText(string t)
        {
            okBtnText = t;
        }

        public void SetCancelBtnText(string t)
        {
            cancelBtnText = t;
        }
        
        public void SetOkBtnIcon(string unicode)
        {
            okIcon = unicode;
        }

        public void SetCancelBtnIcon(string unicode)
        {
            cancelIcon = unicode;
        }

        /// <summary>
        /// The button setters must be called before this, because their values are read only here.
        /// A null or empty text or icon leaves the prefab's own default in place.
        /// </summary>
        public void ShowDialog(string title, string text, bool showBackground = false)
        {
            CreateCanvas();

            var dialogCanvas = canvasGo.GetComponent<DialogCanvas>();
            dialogCanvas.OnOk += HandleOk;
            dialogCanvas.OnCancel += HandleCancel;
            dialogCanvas.SetTitle(title);
            dialogCanvas.SetText(text);
            dialogCanvas.SetButtonType(dialogButtonType);

            if (!string.IsNullOrEmpty(okBtnText))
            {
                dialogCanvas.SetOkBtnText(okBtnText);
            }

            if (!string.IsNullOrEmpty(cancelBtnText))
            {
                dialogCanvas.SetCancelBtnText(cancelBtnText);
            }

            if (!string.IsNullOrEmpty(okIcon))
            {
                dialogCanvas.SetOkIcon(okIcon);
            }

            if (!string.IsNullOrEmpty(cancelIcon))
            {
                dialogCanvas.SetCancelIcon(cancelIcon);
            }

            if (showBackground)
                dialogCanvas.ShowBlackBackground();
        }

        /// <summary>
        /// Loads the prefab by name from a Resources folder and instantiates a new copy into
        /// canvasGo. A DialogType outside the three cases throws ArgumentOutOfRangeException before
        /// anything is shown.
        /// </summary>
        private void CreateCanvas()
        {
            switch (dialogType)
            {
                case DialogType.INFORMATION:
                    canvasGo = Object.Instantiate(Resources.Load<GameObject>(InformationPrefab));
                    break;

                case DialogType.WARNING:
                    canvasGo = Object.Instantiate(Resources.Load<GameObject>(WarningPrefab));
                    break;

                case DialogType.ERROR:
                    canvasGo = Object.Instantiate(Resources.Load<GameObject>(ErrorPrefab));
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Subscribers run before the canvas is destroyed. With no subscribers, the dialog simply
        /// closes.
        /// </summary>
        private void HandleOk()
        {
            OnOk?.Invoke();
            Object.Destroy(canvasGo);
        }

        private void HandleCancel()
        {
            OnCancel?.Invoke();
            Object.Destroy(canvasGo);
        }
    }
}
