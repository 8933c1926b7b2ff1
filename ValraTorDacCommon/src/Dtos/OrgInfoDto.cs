namespace ValraTor.DacCommon.Dtos
{
    /// <summary>
    /// Describes an organization
    /// </summary>
    public class OrgInfoDto
    {
        /// <summary>
        /// The UID of the organization
        /// </summary>
        public string? org_id { get; set; }

        /// <summary>
        /// The unique name of the organization
        /// </summary>
        public string? name { get; set; }
    }
}
