/*
 * MongoDB record of one signature on a license revision for a DAC. Timestamp is stamped at
 * construction, and Location starts as an empty IpLocationInfo rather than null.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.DacRecords
{
    [BsonIgnoreExtraElements]
    public class LicenseSignatureRecord
    {
        public string SignatureId { get; set; } = string.Empty;
        public string LicenseId { get; set; } = string.Empty;
        public int Revision { get; set; }
        public string DacId { get; set; } = string.Empty;
        public string Signer { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        
        public IpLocationInfo Location { get; set; } = new();
    }
}
