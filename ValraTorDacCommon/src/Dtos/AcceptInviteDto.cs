namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Accepts an invite and creates the user
    /// </summary>
    public class AcceptInviteDto
    {
        /// <summary>
        /// The email of the invited user
        /// </summary>
        public string email { get; set; } = string.Empty;
    }
}
