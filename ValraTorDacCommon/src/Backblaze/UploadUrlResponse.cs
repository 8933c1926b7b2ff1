/*
 * Reply from b2_get_upload_url; UploadFile posts to UploadUrl using this AuthorizationToken, not
 * the account token.
 */
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Backblaze
{
    public class UploadUrlResponse
    {
        public string AuthorizationToken { get; set; } = string.Empty;
        public string BucketId { get; set; } = string.Empty;
        public string UploadUrl { get; set; } = string.Empty;
    }
}
