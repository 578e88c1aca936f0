using System.Net;

namespace GoogleServices.Rest
{
    /// <summary>
    /// A container that holds information of a REST response
    /// </summary>
    public struct RestResponse
    {
        /// <summary>
        /// Being a struct, a default response holds null strings and status code zero.
        /// </summary>
        public string StatusDiscription;
        public HttpStatusCode StatusCode;
        public string Content;
    }
}
