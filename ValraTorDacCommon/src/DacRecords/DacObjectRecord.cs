using MongoDB.Bson.Serialization.Attributes;

namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// One file stored in a DAC. Offset is the byte offset within the object block and Length the
    /// stored (compressed and encrypted) bytes.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class DacObjectRecord
    {
        public string Object_Id { get; set; } = DacUtils.CreateId();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Path { get; set; } = string.Empty;
        public string Mime_Type { get; set; } = string.Empty;
        public long Length { get; set; }
        public long Offset { get; set; }
        public bool Compressed { get; set; }
        public bool IsPublic { get; set; }
        public bool AllowExtraction { get; set; } = true;
        public string Hash { get; set; } = string.Empty;
        public string Encryption_Type { get; set; } = string.Empty;
        public Dictionary<string, string> Encryption_Parameters { get; set; } = new();
    }
}
