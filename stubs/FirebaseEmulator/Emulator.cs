// Stand-in for Firebase Authentication and the game's backend functions: answers their REST calls on localhost, users and models kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FirebaseEmulator
{
    public class Emulator : IDisposable
    {
        private class Account
        {
            public string LocalId, Email, Password;
            public bool Verified;
        }

        private class StoredModel
        {
            public string Id, Name, PreviewImage, Content;
            public DateTime Created;
            public int Order;
        }

        // An error answer: auth errors have no status ({"error":{"code","message"}}), function errors have one ({"error":{"message","status"}}).
        private class Refusal : Exception
        {
            public readonly string Status;
            public readonly int Code;

            public Refusal(string message, string status = null, int code = 400) : base(message)
            {
                Status = status;
                Code = code;
            }
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Account> accounts = new List<Account>();
        private readonly Dictionary<string, Account> idTokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> refreshTokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> oobCodes = new Dictionary<string, Account>();
        private readonly List<StoredModel> models = new List<StoredModel>();

        public readonly string AuthUrl, FunctionsUrl;
        // Every verification link "sent" so far; opening one (GET) verifies the address.
        public readonly List<string> VerificationLinks = new List<string>();
        // What updateSystemInformation / updateAppSettings received, by user id.
        public readonly Dictionary<string, JToken> SystemInformation = new Dictionary<string, JToken>();
        public readonly Dictionary<string, JToken> AppSettings = new Dictionary<string, JToken>();

        public Emulator(int authPort, int functionsPort)
        {
            AuthUrl = "http://localhost:" + authPort;
            FunctionsUrl = "http://localhost:" + functionsPort;
            listener.Prefixes.Add(AuthUrl + "/");
            if (functionsPort != authPort) listener.Prefixes.Add(FunctionsUrl + "/");
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // closed
                lock (this) Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var body = new StreamReader(context.Request.InputStream).ReadToEnd();
            var status = 200;
            object answer;
            try
            {
                if (path.StartsWith("/identitytoolkit.googleapis.com/v1/accounts:"))
                    answer = Accounts(path.Substring(path.IndexOf(':') + 1), JObject.Parse(body));
                else if (path == "/securetoken.googleapis.com/v1/token")
                    answer = Refresh(HttpUtility.ParseQueryString(body));
                else if (path == "/emulator/action")
                    answer = Verify(context.Request.QueryString["oobCode"]);
                else
                    answer = new { result = Function(path.Substring(path.LastIndexOf('/') + 1), (JObject)JObject.Parse(body)["data"]) };
            }
            catch (Refusal refusal)
            {
                status = refusal.Code;
                answer = refusal.Status == null
                    ? new { error = new { code = refusal.Code, message = refusal.Message } }
                    : new { error = new { message = refusal.Message, status = refusal.Status } };
            }
            catch (Exception e)
            {
                status = 500;
                answer = new { error = new { message = "INTERNAL", status = "INTERNAL" } };
                Console.WriteLine("Failed to answer " + path + ": " + e.Message);
            }

            var text = answer as string ?? JsonConvert.SerializeObject(answer);
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = answer is string ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object Accounts(string method, JObject request)
        {
            var email = (string)request["email"];
            var password = (string)request["password"];
            Account account;
            switch (method)
            {
                case "signUp":
                    if (!IsEmail(email)) throw new Refusal("INVALID_EMAIL");
                    if (string.IsNullOrEmpty(password)) throw new Refusal("MISSING_PASSWORD");
                    if (password.Length < 6) throw new Refusal("WEAK_PASSWORD : Password should be at least 6 characters");
                    if (Find(email) != null) throw new Refusal("EMAIL_EXISTS");
                    account = new Account { LocalId = NewToken(), Email = email, Password = password };
                    accounts.Add(account);
                    return NewTokens(account);
                case "signInWithPassword":
                    if (!IsEmail(email)) throw new Refusal("INVALID_EMAIL");
                    account = Find(email) ?? throw new Refusal("EMAIL_NOT_FOUND");
                    if (account.Password != password) throw new Refusal("INVALID_PASSWORD");
                    return NewTokens(account);
                case "lookup":
                    account = ByIdToken((string)request["idToken"], new Refusal("INVALID_ID_TOKEN"));
                    return new { users = new[] { new { localId = account.LocalId, email = account.Email, emailVerified = account.Verified } } };
                case "sendOobCode":
                    account = ByIdToken((string)request["idToken"], new Refusal("INVALID_ID_TOKEN"));
                    if ((string)request["requestType"] != "VERIFY_EMAIL") throw new Refusal("INVALID_REQ_TYPE");
                    var code = NewToken();
                    oobCodes[code] = account;
                    var link = AuthUrl + "/emulator/action?mode=verifyEmail&oobCode=" + code;
                    VerificationLinks.Add(link);
                    Console.WriteLine("To verify the email address " + account.Email + ", follow this link: " + link);
                    return new { email = account.Email };
            }
            throw new Refusal("NOT_FOUND", null, 404);
        }

        private object Refresh(System.Collections.Specialized.NameValueCollection form)
        {
            if (form["grant_type"] != "refresh_token") throw new Refusal("INVALID_GRANT_TYPE");
            var refreshToken = form["refresh_token"];
            if (refreshToken == null || !refreshTokens.TryGetValue(refreshToken, out var account)) throw new Refusal("INVALID_REFRESH_TOKEN");
            var idToken = NewToken();
            idTokens[idToken] = account;
            return new { access_token = idToken, expires_in = "3600", token_type = "Bearer", refresh_token = refreshToken, id_token = idToken, user_id = account.LocalId };
        }

        private string Verify(string code)
        {
            if (code == null || !oobCodes.Remove(code, out var account)) throw new Refusal("INVALID_OOB_CODE");
            account.Verified = true;
            return "The email address " + account.Email + " is verified.";
        }

        private object Function(string name, JObject data)
        {
            switch (name)
            {
                case "hasValidLicence":
                    throw new Refusal("licence/not-found", "NOT_FOUND", 404);
                case "createFreeLicence":
                    throw new Refusal("licence/free-not-available", "FAILED_PRECONDITION", 400);
                case "resetPassword":
                    var email = (string)data["email"];
                    if (!IsEmail(email)) throw new Refusal("user/invalid-email", "INVALID_ARGUMENT", 400);
                    if (Find(email) == null) throw new Refusal("user/not-found", "NOT_FOUND", 404);
                    Console.WriteLine("A password reset mail was sent to " + email);
                    return null;
                case "uploadModel":
                    ByFunctionToken(data);
                    var model = new StoredModel
                    {
                        Id = NewToken(), Name = (string)data["name"] ?? "", PreviewImage = (string)data["previewImage"],
                        Content = (string)data["content"], Created = DateTime.UtcNow, Order = models.Count
                    };
                    models.Add(model);
                    return new { id = model.Id };
                case "getModels":
                    var search = (string)data["search"] ?? "";
                    var found = models.Where(m => m.Name.Contains(search, StringComparison.OrdinalIgnoreCase));
                    var ordered = ((int?)data["filterIndex"] switch
                    {
                        1 => found.OrderBy(m => m.Order),
                        2 => found.OrderBy(m => m.Name, StringComparer.OrdinalIgnoreCase),
                        _ => found.OrderByDescending(m => m.Order)
                    }).ToList();
                    var lastId = (string)data["lastId"];
                    var start = string.IsNullOrEmpty(lastId) ? 0 : ordered.FindIndex(m => m.Id == lastId) + 1;
                    return ordered.Skip(start).Take(10).Select(m => new { id = m.Id, name = m.Name, previewImgUrl = m.PreviewImage, content = m.Content, created = m.Created });
                case "updateSystemInformation":
                    SystemInformation[ByFunctionToken(data).LocalId] = data["information"];
                    return null;
                case "updateAppSettings":
                    AppSettings[ByFunctionToken(data).LocalId] = data["settings"];
                    return null;
            }
            throw new Refusal("NOT_FOUND", "NOT_FOUND", 404);
        }

        private Account ByFunctionToken(JObject data)
        {
            return ByIdToken((string)data["authToken"], new Refusal("auth/invalid-token", "UNAUTHENTICATED", 401));
        }

        private Account ByIdToken(string token, Refusal refusal)
        {
            return token != null && idTokens.TryGetValue(token, out var account) ? account : throw refusal;
        }

        private object NewTokens(Account account)
        {
            string idToken = NewToken(), refreshToken = NewToken();
            idTokens[idToken] = account;
            refreshTokens[refreshToken] = account;
            return new { localId = account.LocalId, email = account.Email, idToken, refreshToken, expiresIn = "3600" };
        }

        private Account Find(string email)
        {
            return accounts.FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsEmail(string email)
        {
            return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        private static string NewToken()
        {
            return Convert.ToHexString(Guid.NewGuid().ToByteArray()).ToLowerInvariant();
        }
    }
}
