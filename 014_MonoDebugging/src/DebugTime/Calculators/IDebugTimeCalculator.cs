using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.DebugTime.Models;
using Mono.Debugging.DebugTime.Storage;

namespace Mono.Debugging.DebugTime.Calculators
{
  /// <summary>Computes a time between two moments (counter ticks) from the stops recorded meanwhile.</summary>
  public interface IDebugTimeCalculator
  {
    /// <param name="from">The first moment.</param>
    /// <param name="to">The second moment, not before the first.</param>
    /// <param name="closedIntervals">The stops that ended.</param>
    /// <param name="openIntervals">The stops that began and have not ended.</param>
    /// <returns>The time in counter ticks; null when the intervals do not tell.</returns>
    long? Calculate(long from, long to, [NotNull] IReadonlyIntervalsTreeMap closedIntervals, [NotNull] IEnumerable<IntervalBorder> openIntervals);
  }
}
