namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// A customer provided feedback record
    /// </summary>
    public class FeedbackDto
    {
        /// <summary>
        /// The customer provided rating
        /// </summary>
        public int experience { get; set; }

        /// <summary>
        /// The unique id for the feedback record
        /// </summary>
        public string feedback_id { get; set; } = string.Empty;

        /// <summary>
        /// The date that the feedback was provided
        /// </summary>
        public DateTime timestamp { get; set; } = DateTime.MinValue;

        /// <summary>
        /// The UID of the user providing feedback
        /// </summary>
        public string user { get; set; } = string.Empty;

        /// <summary>
        /// The product for which feedback is provided
        /// </summary>
        public string product { get; set; } = string.Empty;

        /// <summary>
        /// The product version for which feedback is provided
        /// </summary>
        public string version { get; set; } = string.Empty;

        /// <summary>
        /// The client platform details
        /// </summary>
        public PlatformDetailsDto platform { get; set; } = new PlatformDetailsDto();

        /// <summary>
        /// The session
        /// </summary>
        public string session { get; set; } = string.Empty;

        /// <summary>
        /// The task being performed when feedback was provided
        /// </summary>
        public string flow { get; set; } = string.Empty;

        /// <summary>
        /// Additional context
        /// </summary>
        public string context { get; set; } = string.Empty;

        /// <summary>
        /// A freeform commentp
        /// </summary>
        public string comment { get; set; } = string.Empty;
    }
}
