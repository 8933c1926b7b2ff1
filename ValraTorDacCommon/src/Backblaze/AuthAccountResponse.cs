/*
 * Part of the b2_authorize_account reply; BackBlazeTokenManager copies the storage API URL,
 * download URL and AuthorizationToken into a BackBlazeToken, and absent fields keep these
 * defaults.
 */
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Backblaze
{
    public class ApiInfo
    {
        public StorageApi StorageApi { get; set; } = new StorageApi();
    }

    public class AuthAccountResponse
    {
        public string AccountId { get; set; } = string.Empty;

        public ApiInfo ApiInfo { get; set; } = new ApiInfo();

        public long? ApplicationKeyExpirationTimestamp { get; set; } = 0;

        public string AuthorizationToken { get; set; } = string.Empty;
    }
}
