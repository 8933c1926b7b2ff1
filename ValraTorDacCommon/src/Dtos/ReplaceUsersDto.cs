using System.ComponentModel.DataAnnotations;
using System.Security;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Request body that replaces the DAC's permitted data users; the list is checked by
    /// EmailListValidation with a limit of 100.
    /// </summary>
    public class ReplaceUsersDto
    {
        /// <summary>
        /// A boolean specifying if an invite email should be sent
        /// </summary>
        public bool send_invite { get; set; }

        /// <summary>
        /// A list of user emails to set as permitted data users for the DAC
        /// </summary>
        [EmailListValidation(100)]
        public List<string> users { get; set; } = new();
    }
}
