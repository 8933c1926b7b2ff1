namespace ValraTor.DacCommon.Consts;

/// <summary>
/// Organization permission constants.
/// </summary>
public static class ORG_PERMISSIONS_CONSTS
{
    /// <summary>
    /// Permission to manage organization users.
    /// </summary>
    public const string MANAGE_USERS = "manage_users";

    /// <summary>
    /// Permission to list DACs owned by the organization.
    /// </summary>
    public const string LIST_ORG_DACS = "list_org_dacs";

    /// <summary>
    /// Permission to manage organization licenses.
    /// </summary>
    public const string MANAGE_LICENSE = "manage_license";

    /// <summary>
    /// Permission to create new DACs within the organization.
    /// </summary>
    public const string CREATE_DAC = "create_dac";
}
