using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model.Session;
using DPA.Core.Session;
using DPA.Core.Session.Metadata;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers.Hotspots
{
  /// <summary>Which frames of a sampled stack can be a hotspot's method.</summary>
  public interface IHotspotFilter
  {
    bool IsCandidate(RuntimeStackFrame frame);
  }

  /// <summary>The user's own code: a hotspot is reported on a method the user can change.</summary>
  public class HotspotFilter : IHotspotFilter
  {
    public bool IsCandidate(RuntimeStackFrame frame) => frame != null && frame.IsUserCode;
  }

  /// <summary>The time the session's threads spent in each method, by the samples of their stacks.</summary>
  public interface IHotspotsProvider
  {
    /// <summary>The methods (by their session index) with the time spent in them so far, and the times of their first and last samples.</summary>
    IReadOnlyList<MethodTime> GetMethodTimes();
  }

  /// <summary>The time spent in a method, in total and per call stack (by call tree index), between its first and last samples.</summary>
  public sealed record MethodTime(int ManagedMethodIndex, TimeSpan Duration, IReadOnlyDictionary<int, TimeSpan> CallStacks, ulong FirstSample, ulong LastSample);

  /// <summary>
  /// Adds each sample's time to the innermost method of its stack that the filter takes: a sample
  /// counts for the time since the thread's previous sample, at most a sampling period.
  /// </summary>
  public class HotspotsProvider : IHotspotsProvider
  {
    /// <summary>A thread not sampled for longer was not running meanwhile; its sample counts this much.</summary>
    private static readonly TimeSpan ourMaxSampleTime = TimeSpan.FromMilliseconds(10);

    private readonly Dictionary<uint, ulong> myLastSamples = new Dictionary<uint, ulong>();
    private readonly Dictionary<int, (TimeSpan Duration, Dictionary<int, TimeSpan> CallStacks, ulong First, ulong Last)> myTimes = new();

    public HotspotsProvider(IClrEvents clrEvents, ICallTree callTree, IHotspotFilter filter, ClrSessionTickCalculator tickCalculator, Lifetime lifetime)
    {
      clrEvents.OnSortedSampling.AdviseWithTimestamp(lifetime, sample =>
      {
        lock (myTimes)
        {
          var time = myLastSamples.TryGetValue(sample.Event.ThreadId, out var last) && sample.Timestamp > last
            ? tickCalculator.ToTimeSpan(sample.Timestamp - last)
            : ourMaxSampleTime;
          if (time > ourMaxSampleTime) time = ourMaxSampleTime;
          myLastSamples[sample.Event.ThreadId] = sample.Timestamp;

          var frame = callTree.ResolveStackTrace(sample.Event.CallTreeIndex).StackFrames.FirstOrDefault(filter.IsCandidate);
          if (frame == null) return;
          if (!myTimes.TryGetValue(frame.ManagedMethodIndex, out var entry))
            entry = (TimeSpan.Zero, new Dictionary<int, TimeSpan>(), sample.Timestamp, sample.Timestamp);
          entry.CallStacks[sample.Event.CallTreeIndex] = entry.CallStacks.GetValueOrDefault(sample.Event.CallTreeIndex) + time;
          myTimes[frame.ManagedMethodIndex] = (entry.Duration + time, entry.CallStacks, entry.First, sample.Timestamp);
        }
      });
    }

    public IReadOnlyList<MethodTime> GetMethodTimes()
    {
      lock (myTimes)
        return myTimes.Select(x => new MethodTime(x.Key, x.Value.Duration, new Dictionary<int, TimeSpan>(x.Value.CallStacks), x.Value.First, x.Value.Last)).ToList();
    }
  }
}
