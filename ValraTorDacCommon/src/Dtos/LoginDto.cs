using System.Text.Json.Serialization;

namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Defines a login payload
    /// </summary>
    public class LoginDto : CreateUserDto
    {
        /// <summary>
        /// Adds the challenge token to the CreateUserDto fields; on the wire it is named
        /// "challenge".
        /// </summary>
        [JsonPropertyName("challenge")]
        public string ChallengeToken { get; set; } = string.Empty;
    }
}
