// Stand-in for the vendor platform's LocalStopwatch: a stopwatch kept in a local variable, with
// no allocation.
using System;
using System.Diagnostics;

namespace JetBrains.Util
{
  public readonly struct LocalStopwatch
  {
    private readonly long myStart;

    private LocalStopwatch(long start) { myStart = start; }

    public static LocalStopwatch StartNew() => new LocalStopwatch(Stopwatch.GetTimestamp());

    public TimeSpan Elapsed => Stopwatch.GetElapsedTime(myStart);
    public long ElapsedMilliseconds => (long)Elapsed.TotalMilliseconds;
  }
}
