/*
 * Handles the sign-up form. Input is checked locally first, then the account is created, a
 * confirmation mail is sent with the new ID token, and a success dialog returns to the menu
 * object. Authentication errors become localized error dialogs. Opening the view also sets the
 * REGISTER_VIEW_OPENED flag that Login.Awake reads.
 */
using Data;
using GoogleServices.FirebaseAuthentication;
using Serilog;
using TMPro;
using UI.Dialogs;
using UnityEngine;
using Util;
using Authentication = GoogleServices.FirebaseAuthentication.Authentication;

namespace UI.MainMenu
{
    public class Register : MonoBehaviour
    {
        [SerializeField] private TMP_InputField email;
        [SerializeField] private TMP_InputField password;
        [SerializeField] private TMP_InputField password2;
        /// <summary>
        /// The object shown again, with this view hidden, when the success dialog is confirmed.
        /// </summary>
        [SerializeField] private GameObject menu;
        private bool isValid;


        private void OnEnable()
        {
            // Recorded on every enable so that Login keeps its panel active on later runs.
            Configuration.Instance.Flags.SetFlagState(Flag.REGISTER_VIEW_OPENED);
            email.Select();
        }

        public void RegisterNewUser()
        {
            // The mismatch check comes first, so a mismatched pair is reported even when it is
            // also too short.
            if (password.text != password2.text)
            {
                Dialog dialog = new Dialog(DialogType.ERROR, DialogButtonType.OK);
                dialog.ShowDialog(
                    I18N.Instance.GetString("register_error_title"),
                    I18N.Instance.GetString("password_not_the_same"), false);
                return;
            }

            // Passwords of fewer than 6 characters are rejected here without calling the service;
            // exactly 6 passes.
            if (password.text.Length < 6)
            {
                Dialog dialog = new Dialog(DialogType.ERROR, DialogButtonType.OK);
                dialog.ShowDialog(
                    I18N.Instance.GetString("register_error_title"),
                    I18N.Instance.GetString("weak_password"), false);
                return;
            }

            try
            {
                var response = Authentication.SignUp(email.text, password.text);
                // The confirmation mail is requested with the ID token from the sign-up response.
                // No user is made current here, so the new account still has to log in.
                Authentication.SendConfirmMail(response.idToken);
                ClearFields();

                Dialog dialog = new Dialog(DialogType.INFORMATION, DialogButtonType.OK);
                dialog.OnOk += () =>
                {
                    menu.SetActive(true);
                    gameObject.SetActive(false);
                };
                var title = I18N.Instance.GetString("register_success_title");
                dialog.ShowDialog(title, I18N.Instance.GetString("register_success_dialog"), false);
            }
            catch (GoogleException googleException)
            {
                Log.Error(googleException, "Failed while trying to SignUp");
                Dialog dialog = new Dialog(DialogType.ERROR, DialogButtonType.OK);
                var title = I18N.Instance.GetString("register_error_title");
                // As in Login, the lower-cased Reason is the I18N key for the message.
                dialog.ShowDialog(title,
                    I18N.Instance.GetString(googleException.Reason.ToLower()),
                    false);
            }
        }

        private void ClearFields()
        {
            password.text = "";
            password2.text = "";
            email.text = "";
        }
    }
}
