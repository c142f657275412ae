using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using Mono.Debugging.DebugTime.Models;

namespace Mono.Debugging.DebugTime.IntervalProviders
{
  /// <summary>Reports when the debugger stops the debuggee (an interval opens) and lets it run again (the interval closes).</summary>
  public interface IDebugIntervalsProvider
  {
    ISignal<IntervalBorder> IntervalOpened { get; }

    ISignal<IntervalBorder> IntervalClosed { get; }

    /// <summary>Starts reporting, for the lifetime.</summary>
    void Start(Lifetime lifetime);

    /// <summary>How late a border may arrive after the moment it records.</summary>
    TimeSpan GetDelay();
  }
}
