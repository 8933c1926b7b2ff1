namespace ValraTor.DacCommon.Consts;

/// <summary>
/// Permission string identifiers granted to access keys for DAC objects.
/// </summary>
public static class DacObjectPermissions
{
    /// <summary>
    /// Permission to use access keys.
    /// </summary>
    public const string ACCESS_KEY = "access_key";

    /// <summary>
    /// Permission to update DAC metadata.
    /// </summary>
    public const string UPDATE_METADATA = "update_metadata";

    /// <summary>
    /// Permission to update counter values in DAC files.
    /// </summary>
    public const string UPDATE_COUNTERS = "update_counters";

    /// <summary>
    /// Permission to view DAC metadata.
    /// </summary>
    public const string VIEW_METADATA = "view_metadata";

    /// <summary>
    /// Permission to view counter values of a DAC.
    /// </summary>
    public const string VIEW_COUNTERS = "view_counters";
}
