namespace ValraTor.DacCommon.Consts;

/// <summary>
/// Permission string constants for DAC object owners.
/// </summary>
public static class DacPermissions
{
    /// <summary>
    /// Permission to update metadata values for an encrypted object.
    /// </summary>
    public const string UPDATE_METADATA = "update_metadata";

    /// <summary>
    /// Permission to update counter values in an encrypted object.
    /// </summary>
    public const string UPDATE_COUNTERS = "update_counters";

    /// <summary>
    /// Permission to view metadata values of an encrypted object.
    /// </summary>
    public const string VIEW_METADATA = "view_metadata";

    /// <summary>
    /// Permission to view counter values for an encrypted object.
    /// </summary>
    public const string VIEW_COUNTERS = "view_counters";
}
