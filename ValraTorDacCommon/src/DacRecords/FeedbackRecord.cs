using MongoDB.Bson.Serialization.Attributes;
using ValraTor.DacCommon.Dtos;

namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// The stored form of customer feedback; members follow FeedbackDto by name and type, so a
    /// CreateFeedbackDto's PlatformDetails is mapped into the stored platform.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class FeedbackRecord
    {
        public string FeedbackId { get; set; } = string.Empty;
        public int Experience { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.MinValue;
        public string User { get; set; } = string.Empty;
        public string Product { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public PlatformDetailsDto Platform { get; set; } = new PlatformDetailsDto();
        public string Session { get; set; } = string.Empty;
        public string Flow { get; set; } = string.Empty;
        public string Context { get; set; } = string.Empty;
        public string Comment { get; set; } = string.Empty;
    }
}
