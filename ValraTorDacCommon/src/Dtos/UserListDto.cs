using System.ComponentModel.DataAnnotations;
using System.Security;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This dto allows the response of a list of useres
    /// </summary>
    public class UserListDto
    {
        /// <summary>
        /// A list of user emails to set as permitted data users for the DAC
        /// </summary>
        public List<string> users { get; set; } = new();
    }
}
