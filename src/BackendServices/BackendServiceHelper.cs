/*
 * Posts a request to a backend callable function, wrapping the request JSON as its data field and
 * turning the result field into T, or an error answer into a BackendServiceException.
 */
using GoogleServices;
using GoogleServices.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BackendServices
{
    public static class BackendServiceHelper
    {
        // calls the callable function: {"data": json} -> {"result": ...} or {"error": {"message": code, ...}}
        public static T CallMethod<T>(string name, string json)
        {
            var response = RestClient.PostJson(FirebaseSettings.FunctionUrl(name), "{\"data\":" + json + "}");
            JObject answer;
            try
            {
                answer = JObject.Parse(response.Content);
            }
            catch (JsonException)
            {
                // A body that is not JSON becomes backend/unavailable. This includes the empty
                // content that RestClient gives when it cannot connect.
                throw new BackendServiceException("backend/unavailable");
            }

            // The error's message becomes Code, which BackendServiceException.ShowDialog uses as
            // the translation key.
            if (answer["error"] != null) throw new BackendServiceException((string)answer["error"]["message"]);
            return answer["result"].ToObject<T>();
        }
    }
}
