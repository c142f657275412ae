using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugging.DebugTime.Calculators;
using Mono.Debugging.DebugTime.Models;

namespace Mono.Debugging.DebugTime.Storage.Accessor
{
  /// <summary>The intervals storage, used from any thread (one at a time); it is emptied when its lifetime ends.</summary>
  public class IntervalsStorageAccessor
  {
    private readonly object myLock = new();
    private readonly DebugIntervalsStorage myStorage = new();

    public IntervalsStorageAccessor(Lifetime lifetime)
    {
      lifetime.OnTermination(Reset);
    }

    public void IntervalOpened(IntervalBorder border)
    {
      lock (myLock) myStorage.ProcessIntervalOpened(border);
    }

    public void IntervalClosed(IntervalBorder border)
    {
      lock (myLock) myStorage.ProcessIntervalClosed(border);
    }

    /// <summary>Drops the closed intervals that ended before the time.</summary>
    public void CleanBefore(long time)
    {
      lock (myLock) myStorage.CleanBefore(time);
    }

    public void Reset()
    {
      lock (myLock) myStorage.Reset();
    }

    /// <summary>The calculator's time between the moments; null when the query ended, or when the moments reach back before the last cleaning (the intervals of then are gone).</summary>
    public long? Calculate(Lifetime queryLifetime, long from, long to, [NotNull] IDebugTimeCalculator calculator)
    {
      lock (myLock)
      {
        if (!queryLifetime.IsAlive)
          return null;
        if (myStorage.LastCleanTime is { } lastClean && from < lastClean)
          return null;
        return calculator.Calculate(from, to, myStorage.ClosedIntervals, myStorage.OpenIntervals);
      }
    }
  }
}
