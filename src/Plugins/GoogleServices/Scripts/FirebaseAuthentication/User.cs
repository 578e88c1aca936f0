/*
 * The signed-in user as saved to user.json. AuthToken holds Firebase's id token.
 */
namespace GoogleServices.FirebaseAuthentication
{
    public class User
    {
        public string AuthToken;
        public string RefreshToken;
        public string Uid;
    }
}
