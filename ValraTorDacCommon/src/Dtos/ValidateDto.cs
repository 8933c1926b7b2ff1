/*
 * Two plain data shapes: one holds a hash string, the other a boolean flag.
 */
namespace ValraTor.DacCommon.Dtos
{
    public class ValidateDto
    {
        public string hash { get; set; } = string.Empty;
    }

    public class ValidateResponseDto
    {
        public bool IsValid { get; set; }
    }
}
