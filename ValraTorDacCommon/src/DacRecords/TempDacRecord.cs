using MongoDB.Bson.Serialization.Attributes;

namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// A staged DAC whose content is still being uploaded.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TempDacRecord
    {
        public string Dac_Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
}
