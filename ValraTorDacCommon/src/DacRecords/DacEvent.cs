using ValraTor.DacCommon;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;

namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// This is the database representation of a DAC server event
    /// </summary>
    [BsonIgnoreExtraElements]
    public class DacEvent
    {
        /// <summary>
        /// Parameterless constructor, used when no request context is available.
        /// </summary>
        public DacEvent() { }

        /// <summary>
        /// Constructor with a context
        /// </summary>
        /// <param name="ctx"></param>
        public DacEvent(HttpContext ctx)
        {
            // Takes the user agent and IP address from the current request; other fields keep
            // their defaults until set by the caller.
            UserAgent = ctx.GetUserAgent();
            // Location is not filled here and remains an empty IpLocationInfo.
            IpAddress = ctx.GetIpAddress();
        }

        /// <summary>
        /// Uniquely identifies this event
        /// </summary>
        public string EventId { get; set; } = DacUtils.CreateId();

        /// <summary>
        /// Date that the event occurred
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// The severity of the event
        /// </summary>
        [BsonRepresentation(BsonType.String)]
        public DacEventSeverity Severity { get; set; }

        /// <summary>
        /// The event type
        /// </summary>
        [BsonRepresentation(BsonType.String)]
        public DacEventType EventType { get; set; }

        /// <summary>
        /// The browser user agent
        /// </summary>
        public string UserAgent { get; set; } = string.Empty;

        /// <summary>
        /// The id of the dac that the event was associated with
        /// </summary>
        public string DacId { get; set; } = string.Empty;

        /// <summary>
        /// The object id of the object associated with this event.
        /// </summary>
        public string ObjectId { get; set; } = string.Empty;

        /// <summary>
        /// The user associated with this event (auth service)
        /// </summary>
        public string UserId { get; set; } = string.Empty;

        /// <summary>
        /// Descriptive information about the event
        /// </summary>
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// The origination source IP
        /// </summary>
        public string IpAddress { get; set; } = string.Empty;

        /// <summary>
        /// The source IP location
        /// </summary>
        public IpLocationInfo Location { get; set; } = new IpLocationInfo();
    }
}
