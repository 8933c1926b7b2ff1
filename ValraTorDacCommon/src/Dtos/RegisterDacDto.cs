using System.ComponentModel.DataAnnotations;
using System.Security;
using System.Text.Json.Serialization;
using ValraTor.DacCommon.Consts;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Provides a structure for registering a new Data Access Container
    /// </summary>
    public class RegisterDacDto
    {
        /// <summary>
        /// A flag to indicate that the DAC's name is public
        /// </summary>
        [Required]
        public bool is_name_public { get; set; }

        /// <summary>
        /// A flag to indicate that the DAC's description is public
        /// </summary>
        [Required]
        public bool is_description_public { get; set; }

        /// <summary>
        /// A flag to indicate that a DAC invite should be sent to the data consumers
        /// </summary>
        [JsonPropertyName("send_invites")]
        public bool SendInvites { get; set; }

        /// <summary>
        /// The UID of the organization to which this DAC belongs
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        [RegularExpression(VALIDATION_REGEX.ORG_ID_REGEX, MatchTimeoutInMilliseconds = 100)]
        public string org_id { get; set; } = string.Empty;

        /// <summary>
        /// The UID of the DAC
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        [RegularExpression(VALIDATION_REGEX.DAC_ID_REGEX, MatchTimeoutInMilliseconds = 100)]
        public string dac_id { get; set; } = string.Empty;

        /// <summary>
        /// The name of th the DAC
        /// </summary>
        /// <example>NameOfMyDac</example>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        public string name { get; set; } = string.Empty;

        /// <summary>
        /// A freeform text description of the DAC
        /// </summary>
        /// <example>This is my best DAC ever</example>
        [StringLength(2000, MinimumLength = 0)]
        public string description { get; set; } = string.Empty;
        /// <summary>
        /// The cumulative HASH of the full DAC file
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        [RegularExpression(VALIDATION_REGEX.HASH_REGEX, MatchTimeoutInMilliseconds = 100)]
        public string hash { get; set; } = string.Empty;

        /// <summary>
        /// The SHA1 hash of the DAC used for DAC integrity verification (Legacy compatibility to access original DAC registry)
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        [RegularExpression(VALIDATION_REGEX.HASH_REGEX, MatchTimeoutInMilliseconds = 100)]
        public string hashsha1 { get; set; } = string.Empty;

        /// <summary>
        /// The email of the user that created the DAC
        /// </summary>
        [Required]
        [RegularExpression(@"^(?=.{1,255}$)[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,}$", MatchTimeoutInMilliseconds = 100)]
        public string created_by { get; set; } = string.Empty;

        /// <summary>
        /// A list of emails for users that should have write access to the DAC
        /// </summary>
        [Required]
        [EmailListValidation(100)]
        public List<string> owners { get; set; } = new();

        /// <summary>
        /// A list of user emails that should have read access to the DAC
        /// </summary>
        [Required]
        [EmailListValidation(100)]
        public List<string> shared_with { get; set; } = new();

        /// <summary>
        /// A list of UIDs for licenses from the licensing server that should define the legal requirements to access this DAC
        /// </summary>
        [JsonPropertyName("required_licenses")]
        [Required]
        [StringListValidation(100, 128)]
        public List<string> RequiredLicenses { get; set; } = new();

        /// <summary>
        /// File list
        /// </summary>
        [Required]
        public List<RegisterObjectDto> objects { get; set; } = new();
    }

    /// <summary>
    /// Detail for a file that should be registered
    /// </summary>
    public class RegisterObjectDto
    {
        /// <summary>
        /// A flag to indicate that this object is public
        /// </summary>
        [Required]
        public bool is_public { get; set; }

        /// <summary>
        /// The length in bytes of the file
        /// </summary>
        [Required]
        [Range(0, long.MaxValue)]
        public long length { get; set; }

        /// <summary>
        /// A boolean flag to indicate that the file content is compressed with Deflate
        /// </summary>
        [Required]
        public bool compressed { get; set; }

        /// <summary>
        /// The byte offset within the object block that the object content begins
        /// </summary>
        [Required]
        [Range(0, long.MaxValue)]
        public long offset { get; set; }

        /// <summary>
        /// The UID of this object
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        [RegularExpression(VALIDATION_REGEX.OBJECT_ID_REGEX, MatchTimeoutInMilliseconds = 100)]
        public string object_id { get; set; } = DacUtils.CreateId();

        /// <summary>
        /// The full path / URI of the file
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        public string path { get; set; } = string.Empty;

        /// <summary>
        /// The name of the object
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        public string name { get; set; } = string.Empty;

        /// <summary>
        /// The description of the object
        /// </summary>
        [StringLength(2000, MinimumLength = 0)]
        public string description { get; set; } = string.Empty;

        /// <summary>
        /// THe mime type of the file
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        public string mime_Type { get; set; } = string.Empty;

        /// <summary>
        /// A boolean flag to allow client applications to automatically extract the content of the object
        /// </summary>
        [Required]
        public bool allow_extraction { get; set; } = true;

        /// <summary>
        /// The SHA1 hash of the raw data
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        [RegularExpression(VALIDATION_REGEX.HASH_REGEX, MatchTimeoutInMilliseconds = 100)]
        public string hash { get; set; } = string.Empty;

        /// <summary>
        /// The encryption algorithm used to encrypt the data (None, AES256)
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        [RegularExpression(VALIDATION_REGEX.ENCRYPTION_TYPE_REGEX, MatchTimeoutInMilliseconds = 100)]
        public string encryption_type { get; set; } = string.Empty;

        /// <summary>
        /// The encryption params (AES256: iv, key)
        /// </summary>
        [Required]
        public Dictionary<string, string> encryption_parameters { get; set; } = new Dictionary<string, string>();
    }
}
