using ValraTor.DacCommon.Backblaze;

namespace ValraTor.DacCommon
{
    /// <summary>
    /// Server settings bound from configuration; holds the storage key pairs and buckets.
    /// </summary>
    public class DacServerConfig
    {
        public BackBlazeSecrets backBlazeSecrets { get; set; } = new BackBlazeSecrets();
    }
}
