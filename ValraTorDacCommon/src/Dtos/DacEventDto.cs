using ValraTor.DacCommon.DacRecords;
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This is the client representation of a DAC event
    /// </summary>
    public class DacEventDto
    {
        /// <summary>
        /// Uniquely identifies this event
        /// </summary>
        public string event_id { get; set; } = DacUtils.CreateId();

        /// <summary>
        /// Date that the event occurred
        /// </summary>
        public DateTime timestamp { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// The severity of the event
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public DacEventSeverity severity { get; set; }

        /// <summary>
        /// The event type
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public DacEventType event_type { get; set; }

        /// <summary>
        /// The id of the dac that the event was associated with
        /// </summary>
        public string dac_id { get; set; } = string.Empty;

        /// <summary>
        /// The object id of the object associated with this event.
        /// </summary>
        public string object_id { get; set; } = string.Empty;

        /// <summary>
        /// The user associated with this event (auth service)
        /// </summary>
        public string user_id { get; set; } = string.Empty;

        /// <summary>
        /// The origination source IP
        /// </summary>
        public string ip_address { get; set; } = string.Empty;

        /// <summary>
        /// Descriptive information about the event
        /// </summary>
        public string message { get; set; } = string.Empty;

        /// <summary>
        /// The source IP location
        /// </summary>
        public IpLocationInfo location { get; set; } = new IpLocationInfo();
    }
}
