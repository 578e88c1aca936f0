/*
 * Sends requests to Firebase Authentication's REST endpoints and keeps the signed-in user in
 * CurrentUser. SaveUser writes CurrentUser to user.json, and TryLoadLocalUser reads it back. A
 * loaded user becomes current only after its refresh token has been traded for fresh tokens. Every
 * request goes through Check, which turns an unreachable server, a non-JSON body or an error
 * answer into a GoogleException, so callers catch a single type. ValidateUser tests the current
 * token by looking up the account.
 */
using System.Collections.Generic;
using System.IO;
using GoogleServices.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using UnityEngine;

namespace GoogleServices.FirebaseAuthentication
{
    /// <summary>
    /// Firebase Authentication's REST API and the signed-in user, kept under persistentDataPath.
    /// </summary>
    public static class Authentication
    {
        public static User CurrentUser { get; set; }

        private static string UserFile => Application.persistentDataPath + "/user.json";

        public static SignInResponse SignUp(string email, string password)
        {
            return Call<SignInResponse>("signUp", new { email, password, returnSecureToken = true });
        }

        public static SignInResponse SignIn(string email, string password)
        {
            return Call<SignInResponse>("signInWithPassword", new { email, password, returnSecureToken = true });
        }

        public static UserDataResponse GetUserData(string idToken)
        {
            return Call<UserDataResponse>("lookup", new { idToken });
        }

        public static void SendConfirmMail(string idToken)
        {
            Call<object>("sendOobCode", new { requestType = "VERIFY_EMAIL", idToken });
        }

        public static void SaveUser()
        {
            File.WriteAllText(UserFile, JsonConvert.SerializeObject(CurrentUser));
        }

        // loads the saved user and refreshes its token; false when there is none or the refresh fails
        public static bool TryLoadLocalUser()
        {
            if (!File.Exists(UserFile)) return false;
            var user = JsonConvert.DeserializeObject<User>(File.ReadAllText(UserFile));
            try
            {
                // The refresh is a form post to the secure-token endpoint. Its answer uses
                // snake_case keys (id_token, refresh_token, user_id), unlike the camelCase answers
                // of the accounts calls.
                var answer = Check(RestClient.PostForm(FirebaseSettings.TokenUrl, new Dictionary<string, string>
                    { { "grant_type", "refresh_token" }, { "refresh_token", user.RefreshToken } }));
                user.AuthToken = (string)answer["id_token"];
                user.RefreshToken = (string)answer["refresh_token"];
                user.Uid = (string)answer["user_id"];
            }
            catch (GoogleException e)
            {
                Log.Warning(e, "Could not refresh the saved user");
                return false;
            }

            // CurrentUser changes only after a successful refresh, so a failed load leaves any
            // earlier user in place. The new tokens stay in memory until SaveUser writes them.
            CurrentUser = user;
            return true;
        }

        public static void DeleteUser()
        {
            if (File.Exists(UserFile)) File.Delete(UserFile);
            // Clears both the file and the in-memory user, so a later TryLoadLocalUser returns
            // false and ValidateUser returns false.
            CurrentUser = null;
        }

        // a user is signed in and the server takes its token
        public static bool ValidateUser()
        {
            if (CurrentUser == null) return false;
            try
            {
                GetUserData(CurrentUser.AuthToken);
                return true;
            }
            catch (GoogleException)
            {
                return false;
            }
        }

        private static T Call<T>(string method, object request)
        {
            // ToObject fills T by matching field names to JSON keys. With object as T, the parsed
            // answer is returned and the callers ignore it.
            return Check(RestClient.PostJson(FirebaseSettings.AccountsUrl(method), JsonConvert.SerializeObject(request))).ToObject<T>();
        }

        // the answer as JSON; an error answer ({"error":{"message":...}}) or no answer throws
        private static JObject Check(RestResponse response)
        {
            // Status 0 is how RestClient marks an unreachable server. It is checked first because
            // the content is then empty.
            if (response.StatusCode == 0) throw new GoogleException("CONNECTION_FAILED");
            JObject answer;
            try
            {
                answer = JObject.Parse(response.Content);
            }
            catch (JsonException)
            {
                // For a body that is not JSON, such as an HTML error page, the HTTP reason phrase
                // becomes the Reason.
                throw new GoogleException(response.StatusDiscription);
            }

            // The error object is checked for any status code. For example, a 400 answer carrying
            // {"error":{"message":"EMAIL_EXISTS"}} throws with that Reason.
            if (answer["error"] != null) throw new GoogleException((string)answer["error"]["message"]);
            return answer;
        }
    }
}
