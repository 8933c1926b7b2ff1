using ValraTor.DacCommon.DacRecords;
using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Defines a feedback payload received from a client
    /// </summary>
    public class CreateFeedbackDto
    {
        /// <summary>
        /// The rating of feedback
        /// 0-5
        /// </summary>
        [Required]
        [Range(0, 5)]
        public int experience { get; set; }

        /// <summary>
        /// The product for which feedback is being provided
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        public string product { get; set; } = string.Empty;

        /// <summary>
        /// The product version for which feedback is being provided
        /// </summary>
        [Required]
        [StringLength(255, MinimumLength = 1)]
        public string version { get; set; } = string.Empty;

        /// <summary>
        /// The client platform details
        /// </summary>
        [Required]
        public PlatformDetails platform { get; set; } = new PlatformDetails();

        /// <summary>
        /// The client session
        /// </summary>
        [StringLength(255, MinimumLength = 0)]
        public string session { get; set; } = string.Empty;

        /// <summary>
        /// The actions that being performed when the feedback is provided
        /// </summary>
        [StringLength(255, MinimumLength = 0)]
        public string flow { get; set; } = string.Empty;

        /// <summary>
        /// Addtional feedback context
        /// </summary>
        [StringLength(255, MinimumLength = 0)]
        public string context { get; set; } = string.Empty;

        /// <summary>
        /// A freeform comment from the user
        /// </summary>
        [StringLength(2000, MinimumLength = 0)]
        public string comment { get; set; } = string.Empty;
    }
}
