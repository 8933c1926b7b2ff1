using System.ComponentModel.DataAnnotations;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This dto allows a bulk get request
    /// </summary>
    public class BulkDacsDto
    {
        /// <summary>
        /// A list of dac ids
        /// </summary>
        public List<string> dac_ids { get; set; } = new();
    }
}
