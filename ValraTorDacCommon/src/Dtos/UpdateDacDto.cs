using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Update payload for DAC metadata. Name needs 1 to 255 characters, while description may be
    /// empty but is still marked required, so a client must send the field even if blank.
    /// </summary>
    public class UpdateDacDto
    {
        /// <summary>
        /// A flag to indicate that the DAC's name is public
        /// </summary>
        [Required]
        public bool name_is_public { get; set; }

        /// <summary>
        /// A flag to indicate that the DAC's description is public
        /// </summary>
        [Required]
        public bool description_is_public { get; set; }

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
        [Required(AllowEmptyStrings = true)]
        [StringLength(2000, MinimumLength = 0)]
        public string description { get; set; } = string.Empty;
    }
}
