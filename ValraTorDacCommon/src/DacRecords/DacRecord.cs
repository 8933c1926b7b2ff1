/*
 * MongoDB document for one DAC, holding ownership and sharing lists, hashes, storage ids, usage
 * counters and soft-delete state. BsonIgnoreExtraElements lets stored documents that carry fields
 * not in this class still load.
 */
using ValraTor.DacCommon;
using ValraTor.DacCommon.Backblaze;
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.DacRecords
{
    [BsonIgnoreExtraElements]
    public class DacRecord
    {
        public string OrgId { get; set; } = string.Empty;        
        public string DacId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Hash { get; set; } = string.Empty;
        public string HashSha1 { get; set; } = string.Empty;
        public string Created_By { get; set; } = string.Empty;
        /// <summary>
        /// Collections start empty rather than null, so callers can add to them without checks.
        /// </summary>
        public List<string> Owners { get; set; } = new();
        public string StorageId { get; set; } = string.Empty;
        /// <summary>
        /// Stamped with the UTC time at construction; a loaded document that carries this field
        /// replaces it.
        /// </summary>
        public DateTime Creation_Timestamp { get; set; } = DateTime.UtcNow;
        public List<string> Shared_With { get; set; } = new();
        public List<DacObjectRecord> Objects { get; set; } = new();
        public Dictionary<string, long> Counters { get; set; } = new();
        public Dictionary<string, string> Metadata { get; set; } = new();
        public long Downloads { get; set; }
        public long Header_Downloads { get; set; }
        public bool IsNamePublic { get; set; }
        public bool IsDescriptionPublic { get; set; }
        public string HostedStorageId { get; set; } = string.Empty;
        public List<string> RequiredLicenses { get; set; } = [];
        /// <summary>
        /// Soft delete: DeleteDate stays DateTime.MinValue and DeletedByUserId stays empty until
        /// they are set.
        /// </summary>
        public bool IsDeleted { get; set; }
        public DateTime DeleteDate { get; set; } = DateTime.MinValue;
        public string DeletedByUserId { get; set; } = string.Empty;
    }
}
