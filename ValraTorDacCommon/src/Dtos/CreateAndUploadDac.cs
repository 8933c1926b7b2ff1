using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Defines the response from interface that creates a staged DAC
    /// </summary>
    public class CreateStagedDacResponseDto
    {
        /// <summary>
        /// The UID of the pending DAC
        /// </summary>
        public string dac_id { get; set; } = string.Empty;
    }

    /// <summary>
    /// This dto describes a request to register a staged file upload
    /// </summary>
    public class RegisterUploadDto
    {
        /// <summary>
        /// The UID of the bucket file object
        /// </summary>
        public string file_id { get; set; } = string.Empty;

        /// <summary>
        /// The calculated SHA1 checksum for the file
        /// </summary>
        public string sha1 { get; set; } = string.Empty;
    }

    /// <summary>
    /// Defines a payload containing links to download DAC content
    /// </summary>
    public class DownloadLinkDto
    {
        /// <summary>
        /// A URL that links to an async zip of the DAC content
        /// </summary>
        public string download_url { get; set; } = string.Empty;
    }

    /// <summary>
    /// Provides a response containing secret key data for download of encrypted DAC files
    /// </summary>
    public class KeyResponseDto
    {
        /// <summary>
        /// The name of the algorithm that is used to encrypt the DAC content (AES256, None)
        /// </summary>
        public string encryption_type { get; set; } = string.Empty;

        /// <summary>
        /// The encryption settings
        /// </summary>
        public Dictionary<string,string> encryption_parameters { get; set; } = new Dictionary<string,string>();
    }

    /// <summary>
    /// Defines a request payload to create DAC
    /// </summary>
    public class CreateStagedDacDto
    {
        /// <summary>
        /// The org id that owns the DAC
        /// </summary>
        [Required]
        public string org_id { get; set; } = string.Empty;
        /// <summary>
        /// The name of the DAC
        /// </summary>
        [Length(0, 128)]
        [Required]
        public string name { get; set; } = string.Empty;
        /// <summary>
        /// The description of the DAC
        /// </summary>
        [Required]
        [Length(0, 4096)]
        public string description { get; set; } = string.Empty;
    }
}
