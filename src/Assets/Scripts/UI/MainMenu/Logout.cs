/*
 * Logs the user out after confirmation. A warning dialog is shown, and only its OK handler deletes
 * the stored user through Authentication and loads the start menu scene. Cancel leaves the session
 * untouched.
 */
using GoogleServices.FirebaseAuthentication;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Util;
using Authentication = GoogleServices.FirebaseAuthentication.Authentication;

namespace UI.MainMenu
{
    public class Logout : MonoBehaviour
    {
        public void LogoutUser()
        {
            Dialog dialog = new Dialog(DialogType.WARNING, DialogButtonType.OK_AND_CANCEL);
            dialog.ShowDialog(I18N.Instance.GetString("logout_warning_title"),
                I18N.Instance.GetString("logout_warning_content"), false);
            dialog.OnOk += () =>
            {
                Authentication.DeleteUser();
                SceneManager.LoadScene("StartMenuV3");
            };
        }
    }
}
