using System;
using UI.Dialogs;
using Util;

namespace BackendServices
{
    /// <summary>
    /// An error answer of a backend function; Code is its code, e.g. "licence/not-found".
    /// </summary>
    public class BackendServiceException : Exception
    {
        public string Code { get; }

        public BackendServiceException(string code) : base("Backend error: " + code)
        {
            Code = code;
        }

        public void ShowDialog()
        {
            new Dialog(DialogType.ERROR, DialogButtonType.OK).ShowDialog(I18N.Instance.GetString("error_title"),
                I18N.Instance.GetString(Code), false);
        }
    }
}
