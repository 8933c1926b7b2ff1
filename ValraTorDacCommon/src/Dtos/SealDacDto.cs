using ValraTor.DacCommon.DacRecords;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Security;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Describes the payload expected in the request to seal a staged DAC
    /// </summary>
    public class SealDacDto
    {
        /// <summary>
        /// Delete the staged files and database document after successfully completing the sealing process
        /// </summary>
        [Required]
        public bool delete_staged_after_complete { get; set; } = true;
    }
}
