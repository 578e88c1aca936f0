/*
 * Sends the text of the feedback field as a mail whose subject carries the current user's Uid, so
 * a user must be signed in when Send is called.
 */
using GoogleServices.FirebaseAuthentication;
using TMPro;
using UnityEngine;
using Util;
using Authentication = GoogleServices.FirebaseAuthentication.Authentication;

namespace UI.MainMenu
{
    public class SendFeedback : MonoBehaviour
    {
        [SerializeField] private TMP_InputField contentField;

        public void Send()
        {
            Email.SendMail("feedback@shop.example", "VELDELIA-Report from " + Authentication.CurrentUser.Uid, contentField.text);
        }
    }
}
