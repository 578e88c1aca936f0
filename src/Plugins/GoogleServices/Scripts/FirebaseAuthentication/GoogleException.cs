using System;

namespace GoogleServices.FirebaseAuthentication
{
    /// <summary>
    /// An error answer of Firebase; Reason is its message (e.g. EMAIL_EXISTS), or CONNECTION_FAILED.
    /// </summary>
    public class GoogleException : Exception
    {
        public string Reason { get; }

        public GoogleException(string reason) : base("Firebase refused: " + reason)
        {
            Reason = reason;
        }
    }
}
