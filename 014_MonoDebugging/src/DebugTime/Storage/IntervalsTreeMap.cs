using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.DebugTime.Models;

namespace Mono.Debugging.DebugTime.Storage
{
  /// <summary>Closed stop intervals that do not overlap, by their start.</summary>
  public interface IReadonlyIntervalsTreeMap
  {
    int Count { get; }

    /// <summary>The intervals that start before the time (or at it, when inclusive), in order of start.</summary>
    [NotNull] IEnumerable<DebuggerStopInterval> GetFloorIntervals(long time, bool inclusive);

    /// <summary>The intervals that have a part within [from, to], in order of start.</summary>
    [NotNull] IEnumerable<DebuggerStopInterval> GetIntersectingIntervals(long from, long to);
  }

  /// <summary>Closed stop intervals ordered by their start; an interval starting where another did replaces it.</summary>
  public class IntervalsTreeMap : IReadonlyIntervalsTreeMap
  {
    private readonly SortedList<long, DebuggerStopInterval> myIntervals = new();

    public int Count => myIntervals.Count;

    public void AddInterval(DebuggerStopInterval interval) => myIntervals[interval.Start] = interval;

    public bool Remove(long start) => myIntervals.Remove(start);

    public void Clear() => myIntervals.Clear();

    public IEnumerable<DebuggerStopInterval> GetFloorIntervals(long time, bool inclusive) =>
      myIntervals.Values.TakeWhile(interval => inclusive ? interval.Start <= time : interval.Start < time).ToList();

    public IEnumerable<DebuggerStopInterval> GetIntersectingIntervals(long from, long to) =>
      myIntervals.Values.TakeWhile(interval => interval.Start <= to).Where(interval => interval.End >= from).ToList();
  }
}
