using MongoDB.Bson.Serialization.Attributes;

namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// A license definition; a signature names the revision that was signed.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class LicenseRecord
    {
        public string LicenseId { get; set; } = string.Empty;
        public int Revision { get; set; }
        public string Title { get; set; } = string.Empty;
        public string Body { get; set; } = string.Empty;
    }
}
