using Data;

namespace GoogleServices
{
    /// <summary>
    /// Where the servers are: Google's for RELEASE and DEVELOPMENT, the emulator on this machine for EMULATOR.
    /// </summary>
    public static class FirebaseSettings
    {
        public const string Region = "europe-west3";
        public static FirebaseMode Mode = FirebaseMode.EMULATOR;
        public static string EmulatorAuthUrl = "http://localhost:9099";
        public static string EmulatorFunctionsUrl = "http://localhost:5001";
        // the Web API key of the Firebase project (the emulator takes any)
        public static string ApiKey = "fake-api-key";

        public static string ProjectId => Mode switch
        {
            FirebaseMode.RELEASE => "veldelia",
            FirebaseMode.DEVELOPMENT => "veldelia-dev",
            _ => "demo-veldelia"
        };

        private static string Host(string host) => Mode == FirebaseMode.EMULATOR ? EmulatorAuthUrl + "/" + host : "https://" + host;

        public static string AccountsUrl(string method) => Host("identitytoolkit.googleapis.com") + "/v1/accounts:" + method + "?key=" + ApiKey;

        public static string TokenUrl => Host("securetoken.googleapis.com") + "/v1/token?key=" + ApiKey;

        public static string FunctionUrl(string name) => Mode == FirebaseMode.EMULATOR
            ? EmulatorFunctionsUrl + "/" + ProjectId + "/" + Region + "/" + name
            : "https://" + Region + "-" + ProjectId + ".cloudfunctions.net/" + name;
    }
}
