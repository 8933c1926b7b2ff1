using System.Runtime.InteropServices;

namespace DacTool
{
    /// <summary>
    /// Helpers for the requests dactool makes.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The user agent sent to the server: the tool's name and version and the platform.
        /// </summary>
        public static string GetUserAgent()
        {
            string version = typeof(Utils).Assembly.GetName().Version?.ToString(3) ?? "1.0.0";
            return $"dactool/{version} ({Environment.OSVersion.Platform}; {RuntimeInformation.OSArchitecture})";
        }
    }
}
