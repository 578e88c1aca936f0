/*
 * Turns each request into one blocking HttpClient call that returns status, reason phrase and body
 * as a RestResponse. An HTTP error status does not throw; only network failures and timeouts are
 * turned into status 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace GoogleServices.Rest
{
    /// <summary>
    /// Sends REST requests and waits for the answer. A server that can't be reached gives status 0 and "CONNECTION_FAILED".
    /// </summary>
    public static class RestClient
    {
        /// <summary>
        /// One client is shared by all calls. When the 30 s timeout runs out, it raises
        /// OperationCanceledException, which Send catches.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public static RestResponse PostJson(string url, string json)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, url)
                { Content = new StringContent(json, Encoding.UTF8, "application/json") });
        }

        public static RestResponse PostForm(string url, Dictionary<string, string> form)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) });
        }

        public static RestResponse Get(string url)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        private static RestResponse Send(HttpRequestMessage request)
        {
            try
            {
                // The synchronous Send blocks the calling thread until the answer arrives, so a
                // call from Unity's main thread stalls frames for up to the timeout.
                using var response = Client.Send(request);
                using var reader = new StreamReader(response.Content.ReadAsStream());
                // Error statuses are returned like successes. Callers decide what counts as an
                // error by parsing Content.
                return new RestResponse
                {
                    StatusCode = response.StatusCode,
                    StatusDiscription = response.ReasonPhrase,
                    Content = reader.ReadToEnd()
                };
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                // Content is an empty string, not null. BackendServiceHelper fails to parse it and
                // reports backend/unavailable, while Authentication checks for status 0 first.
                return new RestResponse { StatusCode = 0, StatusDiscription = "CONNECTION_FAILED", Content = "" };
            }
        }
    }
}
