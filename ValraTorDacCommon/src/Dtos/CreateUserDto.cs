namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Defines a user's credentials
    /// </summary>
    public class CreateUserDto
    {
        /// <summary>
        /// The email of the user
        /// </summary>
        public string email { get; set; } = string.Empty;

        /// <summary>
        /// The password of the user
        /// </summary>
        public string password { get; set; } = string.Empty;
    }
}
