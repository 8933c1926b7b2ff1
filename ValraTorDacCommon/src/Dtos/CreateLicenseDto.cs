using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This dto allows clients to create a license definition.
    /// </summary>
    public class CreateLicenseDto
    {
        /// <summary>
        /// The title of the license
        /// </summary>
        [JsonPropertyName("title")]
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// The full license text
        /// </summary>
        [JsonPropertyName("body")]
        public string Body { get; set; } = string.Empty;
    }
}
