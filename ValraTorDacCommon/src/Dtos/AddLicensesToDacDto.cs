using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// A dto for adding licenses to a DAC
    /// </summary>
    public class AddLicensesToDacDto
    {
        /// <summary>
        /// A list of license ids to add
        /// </summary>
        [JsonPropertyName("license_ids")]
        public List<string> LicenseIds { get; set; } = new();
    }
}
