/*
 * Reply to b2_get_download_authorization; GetDownloadUrl appends only authorizationToken to the
 * file URL.
 */
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Backblaze
{
    public class GetDownloadAuthResp
    {
        public string bucketId { get; set; } = string.Empty;
        public string fileNamePrefix { get; set; } = string.Empty;
        public string authorizationToken { get; set; } = string.Empty;
    }
}
