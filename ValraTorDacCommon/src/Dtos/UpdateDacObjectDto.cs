using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Update payload for one object in a DAC. Name, mime_type and path each need 1 to 255
    /// characters; description is optional up to 2000. allow_extraction defaults to true, so
    /// leaving it out of the body keeps extraction allowed.
    /// </summary>
    public class UpdateDacObjectDto
    {
        /// <summary>
        /// A flag to indicate that this object is public
        /// </summary>
        [Required]
        public bool is_public { get; set; }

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
        public string mime_type { get; set; } = string.Empty;
        
        /// <summary>
        /// The full path / URI of the file
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        public string path { get; set; } = string.Empty;

        /// <summary>
        /// A boolean flag to allow client applications to automatically extract the content of the object
        /// </summary>
        [Required]
        public bool allow_extraction { get; set; } = true;
    }
}
