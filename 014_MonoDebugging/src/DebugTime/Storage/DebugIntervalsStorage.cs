/*
 * Holds debugger-stop intervals that are still open and those that have closed. A start border is
 * kept by its id until the matching end border arrives, and the pair then becomes a
 * DebuggerStopInterval in a tree map. CleanBefore prunes closed intervals that lie before a cut
 * time and remembers that time, so intervals closing at or before it later are discarded. Reset
 * empties both stores and forgets the clean time.
 */
using System.Collections.Generic;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.DebugTime.Models;

namespace Mono.Debugging.DebugTime.Storage
{
  internal class DebugIntervalsStorage
  {
    private readonly ClosedIntervalsStorage myClosedIntervals = new ClosedIntervalsStorage();
    private readonly ILogger myLogger = Logger.GetLogger<DebugIntervalsStorage>();

    private readonly OpenIntervalsStorage myOpenIntervals = new OpenIntervalsStorage();
    /// <summary>
    /// Null until the first cleanup, and again after Reset.
    /// </summary>
    public long? LastCleanTime { get; private set; }

    public IReadonlyIntervalsTreeMap ClosedIntervals => myClosedIntervals.TreeMap;
    public IEnumerable<IntervalBorder> OpenIntervals => myOpenIntervals.Intervals;


    public void ProcessIntervalOpened(IntervalBorder intervalStart)
    {
      myOpenIntervals.Add(intervalStart);
      myLogger.WhenTrace()?.Log($"Opened: {intervalStart}");
    }

    public void ProcessIntervalClosed(IntervalBorder intervalEnd)
    {
      // An end border whose start was never recorded, was already paired, or was cleared by Reset
      // is ignored.
      if (!myOpenIntervals.Remove(intervalEnd.Id, out var openInterval))
      {
        myLogger.WhenTrace()?.Log($"Closed: {intervalEnd}, but no corresponding interval start");
        return;
      }

      // For example, with LastCleanTime 1000, an end at 1000 is dropped and an end at 1001 is
      // kept; either way the start has already been removed from the open set.
      if (LastCleanTime != null && intervalEnd.Qpc <= LastCleanTime.Value)
      {
        myLogger.WhenTrace()?.Log($"Closed: {intervalEnd}, but before LastCleanTime: {LastCleanTime}");
        return;
      }

      myClosedIntervals.AddInterval(new DebuggerStopInterval(openInterval.Qpc, intervalEnd.Qpc));
      myLogger.WhenTrace()?.Log($"Closed: {intervalEnd}");
    }

    public void CleanBefore(long time)
    {
      myLogger.WhenTrace()?.Log($"Cleaning: {time}");
      myClosedIntervals.CleanBefore(time);
      // Stored after pruning, so later closings are checked against this same cut.
      LastCleanTime = time;
    }

    public void Reset()
    {
      myLogger.WhenTrace()?.Log("Cleaning all");
      myOpenIntervals.Clear();
      myClosedIntervals.Clear();
      LastCleanTime = null;
    }

    private class OpenIntervalsStorage
    {
      private readonly Dictionary<IntervalId, IntervalBorder> myIntervalById = new Dictionary<IntervalId, IntervalBorder>();

      public IEnumerable<IntervalBorder> Intervals => myIntervalById.Values;

      public void Add(IntervalBorder intervalStart)
      {
        // The indexer overwrites, so a second start with the same id replaces the first, and a
        // later end pairs with the newer one.
        myIntervalById[intervalStart.Id] = intervalStart;
      }

      public bool Remove(IntervalId id, out IntervalBorder intervalStart)
      {
        return myIntervalById.Remove(id, out intervalStart);
      }

      public void Clear()
      {
        myIntervalById.Clear();
      }
    }

    private class ClosedIntervalsStorage
    {
      private readonly IntervalsTreeMap myTreeMap = new IntervalsTreeMap();

      public IReadonlyIntervalsTreeMap TreeMap => myTreeMap;

      public void AddInterval(DebuggerStopInterval interval)
      {
        myTreeMap.AddInterval(interval);
      }

      public void CleanBefore(long time)
      {
        // Walks the intervals the tree map returns for the cut time and removes only those that do
        // not contain it. For a cut at 100, an interval from 50 to 120 stays and one from 50 to 80
        // is removed.
        foreach (var interval in myTreeMap.GetFloorIntervals(time, inclusive: false))
          if (!interval.Contains(time))
            myTreeMap.Remove(interval.Start);
      }

      public void Clear()
      {
        myTreeMap.Clear();
      }
    }
  }
}
