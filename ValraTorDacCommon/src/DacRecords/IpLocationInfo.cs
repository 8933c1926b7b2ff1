/*
 * Location details for one IP address, used with snake_case JSON names and as a MongoDB
 * subdocument. Latitude and Longitude default to 0, but a JSON null sets them to null.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.DacRecords
{
    [BsonIgnoreExtraElements]
    public class IpLocationInfo
    {
        [JsonPropertyName("ip_address")]
        public string Ip { get; set; } = string.Empty;

        [JsonPropertyName("country_code")]
        public string CountryCode { get; set; } = string.Empty;

        [JsonPropertyName("country_name")]
        public string CountryName { get; set; } = string.Empty;

        [JsonPropertyName("region_name")]
        public string RegionName { get; set; } = string.Empty;

        [JsonPropertyName("city_name")]
        public string CityName { get; set; } = string.Empty;

        [JsonPropertyName("latitude")]
        public double? Latitude { get; set; } = 0;

        [JsonPropertyName("longitude")]
        public double? Longitude { get; set; } = 0;

        [JsonPropertyName("zip_code")]
        public string ZipCode { get; set; } = string.Empty;

        /// <summary>
        /// LastUpdate is a field, not a property. System.Text.Json reads or writes fields only when
        /// field inclusion is enabled, while the Mongo driver maps public fields.
        /// </summary>
        [JsonPropertyName("last_update")]
        public DateTime LastUpdate = DateTime.UtcNow;
    }   
}
