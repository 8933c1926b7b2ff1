using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Provides information on the client platform
    /// </summary>
    public class PlatformDetailsDto
    {
        /// <summary>
        /// The OS name
        /// </summary>
        [StringLength(255, MinimumLength = 0)]
        public string os { get; set; } = string.Empty;

        /// <summary>
        /// The OS version
        /// </summary>
        [StringLength(255, MinimumLength = 0)]
        public string version { get; set; } = string.Empty;

        /// <summary>
        /// The OS architecture
        /// </summary>
        [StringLength(255, MinimumLength = 0)]
        public string architecture { get; set; } = string.Empty;
    }
}
