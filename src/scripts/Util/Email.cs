using System;
using UnityEngine;

namespace Util
{
    public static class Email
    {
        // opens the user's mail program with the mail filled in
        public static void SendMail(string to, string subject, string body)
        {
            Application.OpenURL("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject) +
                                "&body=" + Uri.EscapeDataString(body));
        }
    }
}
