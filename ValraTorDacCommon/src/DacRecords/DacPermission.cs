using MongoDB.Bson.Serialization.Attributes;

namespace ValraTor.DacCommon.DacRecords
{
    /// <summary>
    /// This class defines a DAC permission to an email entity
    /// </summary>
    public class DacPermission
    {
        /// <summary>
        /// The email of the user
        /// </summary>
        public string Actor { get; set; } = string.Empty;
               
        /// <summary>
        /// The permission string (OWNER, READ)
        /// </summary>
        public List<string> Permissions { get; set; } = new();

        /// <summary>
        /// Checks if the user has a named permission
        /// </summary>
        /// <param name="permission">The permission to check</param>
        /// <returns>TRUE if the user has the given permission</returns>
        public bool HasPermission(string permission)
        {
            // A null, empty or whitespace permission never matches, even if the list holds such an
            // entry.
            if (string.IsNullOrWhiteSpace(permission)) { return false; }
            // Case-insensitive linear scan, so "owner" matches "OWNER". Duplicates in the list are
            // harmless; the first match returns.
            foreach (string p in Permissions)           
                if(p.ToUpper() == permission.ToUpper()) { return true; }            
            // Also reached when Permissions is empty.
            return false;
        }
    }
}
