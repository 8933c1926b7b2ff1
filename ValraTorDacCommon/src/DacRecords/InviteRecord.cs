/*
 * MongoDB invite document; CreateTimestamp is stamped at construction, while TokenExpirationDate
 * and LastEmailSent stay DateTime.MinValue until they are set.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace ValraTor.DacCommon.DacRecords
{
    [BsonIgnoreExtraElements]
    public class InviteRecord
    {
        public string InviteId { get; set; } = string.Empty;
        public string UserId { get; set; } = string.Empty;
        public DateTime CreateTimestamp { get; set; } = DateTime.UtcNow;
        public DateTime TokenExpirationDate { get; set; } = DateTime.MinValue;
        public string InvitedBy { get; set; } = string.Empty;
        public DateTime LastEmailSent { get; set; } = DateTime.MinValue;
    }
}
