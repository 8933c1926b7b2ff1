using MongoDB.Bson.Serialization.Attributes;

namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// An organization that DACs are registered with.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class OrganizationRecord
    {
        public string OrgId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
