using Microsoft.AspNetCore.Http;

namespace ValraTor.DacCommon
{
    /// <summary>
    /// Reads the caller's details from a request, for events and signatures.
    /// </summary>
    public static class HttpContextExtensions
    {
        /// <summary>
        /// The User-Agent header, empty when the request has none.
        /// </summary>
        public static string GetUserAgent(this HttpContext ctx)
        {
            return ctx.Request.Headers.UserAgent.ToString();
        }

        /// <summary>
        /// The client's address, empty when the connection has none.
        /// </summary>
        public static string GetIpAddress(this HttpContext ctx)
        {
            return ctx.Connection.RemoteIpAddress?.ToString() ?? string.Empty;
        }
    }
}
