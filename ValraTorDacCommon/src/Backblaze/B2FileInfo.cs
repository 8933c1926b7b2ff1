namespace ValraTor.DacCommon.Backblaze
{
    /// <summary>
    /// The file reply of the upload, file-info and copy calls.
    /// </summary>
    public class B2FileInfo
    {
        public string FileId { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string ContentSha1 { get; set; } = string.Empty;
    }
}
