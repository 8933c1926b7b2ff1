using ValraTor.DacCommon.DacRecords;
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This class represents a license that is attached to a DAC
    /// </summary>
    public class DacLicenseDto
    {
        /// <summary>
        /// A boolean to indicate if the license has been signed
        /// </summary>
        [JsonPropertyName("is_signed")]
        public bool IsSigned { get; set; }

        /// <summary>
        /// The license definition
        /// </summary>
        [JsonPropertyName("license")]
        public LicenseDto License { get; set; } = new LicenseDto();

        /// <summary>
        /// The date the license was signed
        /// </summary>
        [JsonPropertyName("signature_date")]
        public DateTime SignatureDate { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// The location from where the license was signed
        /// </summary>
        [JsonPropertyName("signature_location")]
        public IpLocationInfo Location { get; set; } = new IpLocationInfo();
    }
}
