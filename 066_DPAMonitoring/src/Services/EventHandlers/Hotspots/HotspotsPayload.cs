/*
 * Value records for an unsigned start–end range and a method index with its raw and resolved
 * payloads.
 */
using System.Buffers;
using JetBrains.Util;

namespace DPA.Monitoring.Services.EventHandlers.Hotspots
{
    public readonly record struct HotspotRange(ulong Start, ulong End)
    {
    }

    /// <summary>
    /// Unlike HotspotRange, this record struct is not readonly, so its positional properties can be
    /// reassigned.
    /// </summary>
    public record struct Hotspot(int MetadataMethodIndex, HotspotsPayload Payload, HotspotMethodInfo ResolvedPayload)
    {
    }
}
