using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// A license definition
    /// </summary>
    public class LicenseDto
    {
        /// <summary>
        /// The UID of the license
        /// </summary>
        [JsonPropertyName("license_id")]
        public string LicenseId { get; set; } = string.Empty;

        /// <summary>
        /// The revision of the license text
        /// </summary>
        [JsonPropertyName("revision")]
        public int Revision { get; set; }

        /// <summary>
        /// The title of the license
        /// </summary>
        [JsonPropertyName("title")]
        public string? Title { get; set; }

        /// <summary>
        /// The full license text
        /// </summary>
        [JsonPropertyName("body")]
        public string Body { get; set; } = string.Empty;
    }
}
