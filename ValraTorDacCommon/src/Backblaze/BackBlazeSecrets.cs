/*
 * Names and ids of the two buckets plus one key pair for each: the incoming pair builds the token
 * used for upload URLs, and the hosted pair builds the token for everything else in
 * BackBlazeStorage.
 */
using System.Net.Http.Json;

namespace ValraTor.DacCommon.Backblaze
{
    public class BackBlazeSecrets
    {
        public string IncomingBucketName { get; set; } = string.Empty;
        public string IncomingBucketId { get; set; } = string.Empty;
        public string HostedBucketName { get; set; } = string.Empty;
        public string HostedBucketId { get; set; } = string.Empty;
        public string incoming_keyId { get; set; } = string.Empty;
        public string incoming_secret { get; set; } = string.Empty;
        public string hosted_keyId { get; set; } = string.Empty;
        public string hosted_secret { get; set; } = string.Empty;
    }
}
