using System;
using System.Diagnostics;

namespace Mono.Debugging.Utils
{
  public static class QpcTimeEx
  {
    /// <summary>The span in ticks of the high-resolution counter (<see cref="Stopwatch.GetTimestamp"/>).</summary>
    public static long ToQpcTicks(this TimeSpan span) => (long)(span.TotalSeconds * Stopwatch.Frequency);
  }
}
