/*
 * Shows an information dialog at start until the user confirms it once; only pressing OK sets
 * CLICK_DIALOG_OPENED, which stops the dialog on later starts.
 */
using Data;
using UI.Dialogs;
using UnityEngine;

namespace UI {
    public class ShowClickDialogOnStart :  MonoBehaviour {
        private void Start() {
            if (!Configuration.Instance.Flags.FlagState(Flag.CLICK_DIALOG_OPENED)) {
                Dialog d = new Dialog(DialogType.INFORMATION, DialogButtonType.OK);
                d.OnOk += () => {
                    Configuration.Instance.Flags.SetFlagState(Flag.CLICK_DIALOG_OPENED);
                };
                d.ShowDialog(Util.I18N.Instance.GetString("click_dialog_title"),
                    Util.I18N.Instance.GetString("click_dialog_content"),true);
            }
        }
    }
}
