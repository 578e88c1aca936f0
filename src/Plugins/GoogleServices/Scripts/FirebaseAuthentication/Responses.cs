/*
 * Shapes of Firebase Authentication answers that Newtonsoft fills by field name. The lowercase
 * names must match the JSON keys, and keys not listed here are skipped.
 */
namespace GoogleServices.FirebaseAuthentication
{
    // Firebase's answer to accounts:signUp and accounts:signInWithPassword
    public class SignInResponse
    {
        public string idToken;
        public string refreshToken;
        public string localId;
        public string email;
        public string expiresIn;
    }

    // Firebase's answer to accounts:lookup
    public class UserDataResponse
    {
        public UserData[] users;
    }

    public class UserData
    {
        public string localId;
        public string email;
        public bool emailVerified;
    }
}
