using System;
using System.Collections.Generic;

namespace DPA.Monitoring.Services.EventHandlers.Hotspots
{
  /// <summary>
  /// A hotspot method's time over the session's ranges where it was hot: in total, and per call
  /// stack (by call tree index) with its share of the hotspot.
  /// </summary>
  public sealed class HotspotsPayload
  {
    public HotspotsPayload(TimeSpan duration, IReadOnlyDictionary<int, HotspotCallStack> callStacks, IReadOnlyList<HotspotRange> ranges)
    {
      Duration = duration;
      CallStacks = callStacks;
      Ranges = ranges;
    }

    public TimeSpan Duration { get; }
    public IReadOnlyDictionary<int, HotspotCallStack> CallStacks { get; }
    public IReadOnlyList<HotspotRange> Ranges { get; }
  }

  /// <summary>The time of a hotspot spent on one call stack, and its percentage of the hotspot.</summary>
  public readonly record struct HotspotCallStack(TimeSpan Duration, double Percent);

  /// <summary>The hotspot method as the IDE shows it: its payload with its method, and the issue it is shown as.</summary>
  public sealed record HotspotMethodInfo(HotspotPayload Payload)
  {
    public Issues.IIssue Issue { get; init; }
  }
}
