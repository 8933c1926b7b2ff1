using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This class defines the response for a DAC metadata / info request
    /// </summary>
    public class DacInfoDto
    {
        /// <summary>
        /// A unique id for the DAC.  This is constructed as org_id.dac_id
        /// </summary>
        /// <example>abcd1234567890abcd1234567890.abcd1234567890abcd1234567890</example>
        public string dac_id { get; set; } = string.Empty;

        /// <summary>
        /// A flag to indicate that the DAC's name is public
        /// </summary>
        public bool name_is_public { get; set; }

        /// <summary>
        /// A flag to indicate that the DAC's description is public
        /// </summary>
        public bool description_is_public { get; set; }

        /// <summary>
        /// The name of th the DAC
        /// </summary>
        /// <example>NameOfMyDac</example>
        public string name { get; set; } = string.Empty;

        /// <summary>
        /// The email of the user that registered this DAC
        /// </summary>
        public string created_by { get; set; } = string.Empty;

        /// <summary>
        /// A freeform text description of the DAC
        /// </summary>
        /// <example>This is my best DAC ever</example>
        public string description { get; set; } = string.Empty;

        /// <summary>
        /// The hash of the full DAC file
        /// </summary>
        /// <example>d555ae745cd7ba756aa000a1d4e7fa5674b2228b</example>
        public string hash { get; set; } = string.Empty;

        /// <summary>
        /// The SHA1 hash of the DAC used for DAC integrity verification (Legacy compatibility to access original DAC registry)
        /// </summary>
        /// <example>d555ae745cd7ba756aa000a1d4e7fa5674b2228b</example>
        public string hashsha1 { get; set; } = string.Empty;

        /// <summary>
        /// The total number of times the DAC file has been downloaded
        /// </summary>
        public long downloads { get; set; }

        /// <summary>
        /// The total number of times the header file has been downloaded
        /// </summary>
        public long header_downloads { get; set; }

        /// <summary>
        /// A flag to indicate that the DAC content is uploaded and accessible via API
        /// False when in the staged stage of the DAC lifecycle which means that the DAC metadata is registered but the binary content is being uploaded
        /// </summary>
        public bool is_hosted { get; set; }

        /// <summary>
        /// Marks a DAC as deleted; the flag is carried in the response rather than removing the
        /// record, serialized as "is_deleted".
        /// </summary>
        [JsonPropertyName("is_deleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// The creation timestamp for the DAC
        /// </summary>
        public DateTime creation_timestamp { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Number of objects in the DAC, serialized as "object_count".
        /// </summary>
        [JsonPropertyName("object_count")]
        public int NumObjects { get; set; }
        
        /// <summary>
        /// Object size total held as long so large DACs do not overflow, serialized as
        /// "object_size".
        /// </summary>
        [JsonPropertyName("object_size")]
        public long ObjectSize { get; set; }

        /// <summary>
        /// A list of UIDs for licenses from the licensing server that define the legal requirements to access this DAC
        /// </summary>
        public List<string> required_licenses { get; set; } = new();
    }

    /// <summary>
    /// This reply returns the DAC file object UID post successfully add
    /// </summary>
    public class AddObjectResponseDto
    {
        /// <summary>
        /// The object id assigned to added file
        /// </summary>
        public string object_id { get; set; } = string.Empty;
    }

    /// <summary>
    /// This reply returns the DAC file object UID post successfully add
    /// </summary>
    public class PermissionsDto
    {
        /// <summary>
        /// The object id assigned to added file
        /// </summary>
        public string user_id { get; set; } = string.Empty;

        /// <summary>
        /// The list of permissions associated with the user (OWNER, READ)
        /// </summary>
        public List<string> permissions { get; set; } = new();
    }
}
