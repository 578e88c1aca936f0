/*
 * Requests a password-reset mail for the entered address. The email is wrapped in an EmailRequest,
 * serialized to JSON and sent to the backend method "resetPassword". Success shows an information
 * dialog, and a BackendServiceException is logged and shown through its own dialog.
 */
using BackendServices.Data;
using BackendServices;
using Newtonsoft.Json;
using Serilog;
using TMPro;
using UI.Dialogs;
using UnityEngine;
using Util;

namespace UI.MainMenu
{
    public class ResetPassword : MonoBehaviour
    {
        [SerializeField] private TMP_InputField email;

        public void Reset()
        {
            EmailRequest data = new EmailRequest() { email = email.text };
            try
            {
                // The call is made only for its side effect; the typed response is not read.
                BackendServiceHelper.CallMethod<HasValidLicenceResponse>("resetPassword", JsonConvert.SerializeObject(data));
                Dialog dialog = new Dialog(DialogType.INFORMATION, DialogButtonType.OK);
                dialog.ShowDialog(I18N.Instance.GetString("send_password_reset_dialog_title"),
                                  I18N.Instance.GetString("send_password_reset_dialog_text"), false);
            }
            catch (BackendServiceException exception)
            {
                HandleException(exception);
            }
        }

        private void HandleException(BackendServiceException exception)
        {
            Log.Error(exception.ToString());
            exception.ShowDialog();
        }
    }
}
