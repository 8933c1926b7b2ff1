/*
 * Holds the API URL, download URL and auth token taken from one account authorization.
 */
namespace ValraTor.DacCommon.Backblaze
{
    public class BackBlazeToken
    {
        public string apiUrl { get; set; } = string.Empty;
        public string downloadUrl { get; set; } = string.Empty;
        public string auth_token { get; set; } = string.Empty;
    }
}
