/*
 * Drives the login view: sign-in with email and password, a check that the email is verified, a
 * licence check, then loading the main menu scene. Awake skips the form entirely when a locally
 * stored user loads and holds a valid licence. Licence problems are handled through a chain of
 * dialogs, where creating a free licence leads to a confirmation whose OK runs the same Success
 * path as a normal sign-in. Authentication failures surface as error dialogs whose message key
 * comes from the exception's Reason.
 */
using System;
using System.Globalization;
using BackendServices;
using Data;
using GoogleServices.FirebaseAuthentication;
using Serilog;
using TMPro;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Util;
using Authentication = GoogleServices.FirebaseAuthentication.Authentication;

namespace UI.MainMenu
{
    public class Login : MonoBehaviour
    {
        [SerializeField] private TMP_InputField email;
        [SerializeField] private TMP_InputField password;

        private void Awake()
        {
            // CheckLicence runs only when a local user was loaded, and it shows its own dialogs
            // when it returns false.
            if (Authentication.TryLoadLocalUser() && CheckLicence())
            {
                UserService.UpdateSystemInformation();
                UserService.UpdateAppSettings();
                LoadMainMenu();
            }

            // Register.OnEnable sets this flag, so the login panel stays active only once the
            // register view has been opened at least once; otherwise it hides itself.
            if (!Configuration.Instance.Flags.FlagState(Flag.REGISTER_VIEW_OPENED))
            {
                gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            email.Select();
        }

        /// <summary>
        /// Signs in and builds a User from the response tokens. It then fetches the account data
        /// with the new auth token to check verification before anything is stored.
        /// </summary>
        public void SingIn()
        {
            try
            {
                var response = Authentication.SignIn(email.text, password.text);
                var user = new User
                {
                    AuthToken = response.idToken,
                    RefreshToken = response.refreshToken,
                    Uid = response.localId
                };
                var userData = Authentication.GetUserData(user.AuthToken);
                // Only the first entry of the returned users list is checked.
                if (!userData.users[0].emailVerified)
                {
                    // An unverified account is never made current; the dialog lets the user
                    // request a new confirmation mail instead.
                    ShowVerifyEmailDialog(user.AuthToken);
                    Log.Error("Email not verified");
                    return;
                }

                // The user becomes current before the licence check. Success, which saves the
                // user, runs only when the licence is valid, so a user stopped by the licence
                // check is held in memory but not saved.
                Authentication.CurrentUser = user;
                if (CheckLicence()) Success();
            }
            catch (GoogleException googleException)
            {
                var dialog = new Dialog(DialogType.ERROR, DialogButtonType.OK);
                // The Reason is lower-cased with the invariant culture and used as the I18N key,
                // so a Reason of ABC_DEF looks up "abc_def".
                dialog.ShowDialog(I18N.Instance.GetString("login_error_title"),
                    I18N.Instance.GetString(googleException.Reason.ToLower(CultureInfo.InvariantCulture)), false);
                Log.Error(googleException, "Failed while trying to Login");
            }
        }

        private void ShowVerifyEmailDialog(string authToken)
        {
            var dialog = new Dialog(DialogType.WARNING, DialogButtonType.OK_AND_CANCEL);
            dialog.OnOk += () => { Authentication.SendConfirmMail(authToken); };
            dialog.ShowDialog(I18N.Instance.GetString("login_error_title"),
                I18N.Instance.GetString("email_not_verified"), false);
        }

        /// <summary>
        /// Shared finish for a normal sign-in and for the free-licence confirmation: it persists
        /// the user, refreshes system information and app settings, clears the form and switches
        /// scenes.
        /// </summary>
        private void Success()
        {
            Authentication.SaveUser();
            UserService.UpdateSystemInformation();
            UserService.UpdateAppSettings();
            ClearInputFields();
            LoadMainMenu();
        }

        private void ClearInputFields()
        {
            email.text = "";
            password.text = "";
        }

        /// <summary>
        /// Shown when no licence exists. OK opens the shop page in the browser. Cancel tries to
        /// create a free licence and, on success, shows the activation dialog; a backend failure
        /// there is shown through the exception's own dialog.
        /// </summary>
        private void ShowActiveOrBuyLicenceDialog()
        {
            var dialog = new Dialog(DialogType.WARNING, DialogButtonType.OK_AND_CANCEL);
            dialog.SetOkBtnText(I18N.Instance.GetString("licence_dialog_buy"));
            dialog.SetCancelBtnText(I18N.Instance.GetString("licence_dialog_free"));
            dialog.SetOkBtnIcon(ToUnicode("E547"));
            dialog.SetCancelBtnIcon(ToUnicode("E53F"));
            dialog.OnOk += () => { Application.OpenURL("https://www.shop.example/"); };
            dialog.OnCancel += () =>
            {
                try
                {
                    LicenceService.CreateFreeLicence();
                    ShowActivatedTestLicenceDialog();
                }
                catch (BackendServiceException exception)
                {
                    exception.ShowDialog();
                }
            };
            dialog.ShowDialog(I18N.Instance.GetString("licence_dialog_title"),
                I18N.Instance.GetString("licence_dialog_text_non"), false);
        }

        private void ShowActivatedTestLicenceDialog()
        {
            var dialog = new Dialog(DialogType.INFORMATION, DialogButtonType.OK);
            dialog.ShowDialog(I18N.Instance.GetString("activated_licence_dialog_title"),
                I18N.Instance.GetString("activated_licence_dialog_text"), false);
            // Confirming the activation dialog completes the login through Success.
            dialog.OnOk += Success;
        }

        /// <summary>
        /// Shown when a licence exists but is not valid; only the buy action is wired.
        /// </summary>
        private void ShowExpiredLicenceDialog()
        {
            var dialog = new Dialog(DialogType.WARNING, DialogButtonType.OK_AND_CANCEL);
            dialog.SetOkBtnText(I18N.Instance.GetString("licence_dialog_buy"));
            dialog.SetOkBtnIcon(ToUnicode("E547"));
            dialog.OnOk += () => { Application.OpenURL("https://www.shop.example/"); };
            dialog.ShowDialog(I18N.Instance.GetString("licence_dialog_title"),
                I18N.Instance.GetString("licence_dialog_text_expired"), false);
        }

        /// <summary>
        /// Returns true only when the backend reports a valid licence. Every other outcome shows a
        /// dialog and returns false: an invalid licence, the "licence/not-found" code, or any other
        /// backend error, which is also logged.
        /// </summary>
        private bool CheckLicence()
        {
            try
            {
                if (LicenceService.HasValidLicence())
                {
                    return true;
                }

                ShowExpiredLicenceDialog();
            }
            catch (BackendServiceException exception)
            {
                if (exception.Code == "licence/not-found")
                    ShowActiveOrBuyLicenceDialog();
                else
                {
                    Log.Error(exception.ToString());
                    exception.ShowDialog();
                }
            }

            return false;
        }

        private string ToUnicode(string s)
        {
            return Char.ConvertFromUtf32(Int32.Parse(s.Replace("\\u", ""), NumberStyles.HexNumber));
        }

        private void LoadMainMenu()
        {
            SceneManager.LoadScene("MainMenuV3");
        }
    }
}
