namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// The client platform that feedback came from.
    /// </summary>
    public class PlatformDetails
    {
        public string Os { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string Architecture { get; set; } = string.Empty;
    }
}
