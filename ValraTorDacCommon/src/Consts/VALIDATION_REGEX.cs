namespace ValraTor.DacCommon.Consts;

/// <summary>
/// Regular expression patterns for validating DAC-related identifiers and values.
/// </summary>
public static class VALIDATION_REGEX
{
    /// <summary>
    /// Regex pattern for validating object IDs.
    /// Matches 32 or more lowercase hexadecimal characters.
    /// </summary>
    public const string OBJECT_ID_REGEX = "^[a-f0-9]{32,}$";

    /// <summary>
    /// Regex pattern for validating organization IDs.
    /// Matches 32 or more lowercase hexadecimal characters.
    /// </summary>
    public const string ORG_ID_REGEX = "^[a-f0-9]{32,}$";

    /// <summary>
    /// Regex pattern for validating hashes.
    /// Matches 40 or more lowercase hexadecimal characters.
    /// </summary>
    public const string HASH_REGEX = "^[a-f0-9]{40,}$";

    /// <summary>
    /// Regex pattern for validating DAC IDs.
    /// Two parts of 32+ lowercase hexadecimal characters each, separated by a period.
    /// </summary>
    public const string DAC_ID_REGEX = @"^[a-f0-9]{32,}\.[a-f0-9]{32,}$";

    /// <summary>
    /// Regex pattern for validating encryption type.
    /// Matches "AES256" (case-sensitive).
    /// </summary>
    public const string ENCRYPTION_TYPE_REGEX = "^AES256$";
}
