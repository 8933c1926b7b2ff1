namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Describes one object of a DAC file
    /// </summary>
    public class ObjectInfoDto
    {
        /// <summary>
        /// The UID of this object
        /// </summary>
        public string object_id { get; set; } = string.Empty;

        /// <summary>
        /// The name of the object
        /// </summary>
        public string name { get; set; } = string.Empty;

        /// <summary>
        /// The description of the object
        /// </summary>
        public string description { get; set; } = string.Empty;

        /// <summary>
        /// The folder of the file within the DAC, starting with "/"
        /// </summary>
        public string path { get; set; } = string.Empty;

        /// <summary>
        /// The mime type of the file
        /// </summary>
        public string mime_type { get; set; } = string.Empty;

        /// <summary>
        /// The length in bytes of the stored object
        /// </summary>
        public long length { get; set; }

        /// <summary>
        /// The byte offset within the object block that the object content begins
        /// </summary>
        public long offset { get; set; }

        /// <summary>
        /// A flag to indicate that the content is compressed with Deflate
        /// </summary>
        public bool compressed { get; set; }

        /// <summary>
        /// A flag to indicate that this object is public
        /// </summary>
        public bool is_public { get; set; }

        /// <summary>
        /// A flag to allow client applications to extract the content of the object
        /// </summary>
        public bool allow_extraction { get; set; }

        /// <summary>
        /// The hash of the raw data
        /// </summary>
        public string hash { get; set; } = string.Empty;
    }
}
