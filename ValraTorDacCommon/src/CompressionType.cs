/*
 * Compression setting with three values: Auto, Off and On.
 */
using ValraTor.DacCommon.Backblaze;
using Microsoft.AspNetCore.Http.Features;

namespace ValraTor.DacCommon
{
    public enum CompressionType
    {
        Auto,
        Off,
        On
    }
}
