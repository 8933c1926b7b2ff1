namespace ValraTor.DacCommon.DacRecords;

/// <summary>
/// Event severity levels for categorizing events.
/// </summary>
public enum DacEventSeverity
{
    /// <summary>
    /// Informational events
    /// </summary>
    Information,

    /// <summary>
    /// Warning events
    /// </summary>
    Warning,

    /// <summary>
    /// Error events
    /// </summary>
    Error,

    /// <summary>
    /// Critical events
    /// </summary>
    Critical,
}

/// <summary>
/// Event types tracked in the system.
/// </summary>
public enum DacEventType
{
    /// <summary>
    /// Unknown event type
    /// </summary>
    Unknown,

    /// <summary>
    /// Counter value updated
    /// </summary>
    CounterUpdate,

    /// <summary>
    /// Metadata updated
    /// </summary>
    MetaDataUpdate,

    /// <summary>
    /// Key accessed
    /// </summary>
    KeyAccess,

    /// <summary>
    /// DAC file downloaded
    /// </summary>
    DacDownload,

    /// <summary>
    /// DAC header downloaded
    /// </summary>
    DacHeaderDownload,

    /// <summary>
    /// New DAC created
    /// </summary>
    DacCreated,

    /// <summary>
    /// DAC registered
    /// </summary>
    DacRegistered,

    /// <summary>
    /// Ownership changed
    /// </summary>
    OwnershipChanged,

    /// <summary>
    /// Shared user changed
    /// </summary>
    SharedUserChanged,

    /// <summary>
    /// License updated
    /// </summary>
    LicenseUpdated,

    /// <summary>
    /// DAC accessed
    /// </summary>
    DacAccess,

    /// <summary>
    /// DAC deleted
    /// </summary>
    DacDelete,

    /// <summary>
    /// DAC purged
    /// </summary>
    DacPurge,

    /// <summary>
    /// License signed
    /// </summary>
    LicenseSigned,
}
