/*
 * Reports the machine's details and the user's current settings to the backend under the signed-in
 * user's token. Both calls go through Send. Send logs a backend error answer, including the
 * backend/unavailable that a failed connection gives, as a warning instead of throwing. A caller
 * can therefore run these during login without handling backend failures.
 */
using System;
using BackendServices.Data;
using Newtonsoft.Json;
using Serilog;
using Authentication = GoogleServices.FirebaseAuthentication.Authentication;

namespace BackendServices
{
    public static class UserService
    {
        public static void UpdateSystemInformation()
        {
            Send("updateSystemInformation", new UpdateSystemInformationRequest
            {
                authToken = Authentication.CurrentUser.AuthToken,
                information = new SystemInformation
                {
                    operatingSystem = Environment.OSVersion.ToString(),
                    machineName = Environment.MachineName,
                    processorCount = Environment.ProcessorCount
                }
            });
        }

        public static void UpdateAppSettings()
        {
            // Reads the in-memory settings, so values that have been changed but not yet saved are
            // sent as they stand.
            var settings = global::Data.Configuration.Instance.Settings;
            Send("updateAppSettings", new UpdateAppSettingsRequest
            {
                authToken = Authentication.CurrentUser.AuthToken,
                settings = new AppSettings
                {
                    language = settings.Language, clickTriggerTime = settings.ClickTriggerTime,
                    cursorScale = settings.CursorScale, volume = settings.Volume
                }
            });
        }

        // the login goes on when these fail: they are only logged
        private static void Send(string name, object request)
        {
            // Only BackendServiceException is caught here. A JSON error while serializing the
            // request, or any other exception, still reaches the caller.
            try
            {
                BackendServiceHelper.CallMethod<object>(name, JsonConvert.SerializeObject(request));
            }
            catch (BackendServiceException e)
            {
                Log.Warning(e, "Could not send " + name);
            }
        }
    }
}
