namespace ValraTor.DacCommon.Backblaze
{
    /// <summary>
    /// Mirrors the storageApi object in the authorize-account reply: where later calls and
    /// downloads go.
    /// </summary>
    public class StorageApi
    {
        public string ApiUrl { get; set; } = string.Empty;
        public string DownloadUrl { get; set; } = string.Empty;
    }
}
