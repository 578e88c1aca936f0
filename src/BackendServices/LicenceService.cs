/*
 * Asks the backend whether the signed-in user has a valid licence, or creates a free one. Each
 * call sends only the current user's token.
 */
using BackendServices.Data;
using Newtonsoft.Json;
using Authentication = GoogleServices.FirebaseAuthentication.Authentication;

namespace BackendServices
{
    public static class LicenceService
    {
        public static bool HasValidLicence()
        {
            return BackendServiceHelper.CallMethod<HasValidLicenceResponse>("hasValidLicence", TokenJson()).valid;
        }

        public static void CreateFreeLicence()
        {
            BackendServiceHelper.CallMethod<object>("createFreeLicence", TokenJson());
        }

        private static string TokenJson()
        {
            // Needs a signed-in user: when CurrentUser is null, this throws before any request is
            // sent.
            return JsonConvert.SerializeObject(new TokenRequest { authToken = Authentication.CurrentUser.AuthToken });
        }
    }
}
