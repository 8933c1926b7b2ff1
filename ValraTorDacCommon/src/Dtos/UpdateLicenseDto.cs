using System.ComponentModel.DataAnnotations;
using System.Security;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// This dto allows clients to update an existing license definition.
    /// </summary>
    public class UpdateLicenseDto : CreateLicenseDto
    {
    }
}
