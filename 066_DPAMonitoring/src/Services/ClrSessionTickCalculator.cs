using System;
using System.Diagnostics;
using DPA.Core.ControllerScope;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services
{
  /// <summary>
  /// Turns the collector's ticks (the machine's monotonic clock, which every process reads alike)
  /// into times of day and spans. It can convert once the session has started: then it takes the
  /// clock's reading and the time of day together as its reference.
  /// </summary>
  public class ClrSessionTickCalculator
  {
    private long myReferenceTicks;
    private DateTime myReferenceTime;
    private volatile bool myCanConvert;

    public ClrSessionTickCalculator(IControlEvents controlEvents, Lifetime lifetime)
    {
      controlEvents.SessionStarted.Advise(lifetime, started =>
      {
        if (started == null || myCanConvert) return;
        myReferenceTime = DateTime.Now;
        myReferenceTicks = Stopwatch.GetTimestamp();
        myCanConvert = true;
      });
    }

    public bool CanConvert => myCanConvert;

    public DateTime ToDateTime(ulong ticks) => myReferenceTime + ToSignedTimeSpan((long)ticks - myReferenceTicks);

    public TimeSpan ToTimeSpan(ulong ticks) => ToSignedTimeSpan((long)ticks);

    public ulong ToTicks(TimeSpan span) => (ulong)(span.Ticks * (double)Stopwatch.Frequency / TimeSpan.TicksPerSecond);

    private static TimeSpan ToSignedTimeSpan(long ticks) => TimeSpan.FromTicks((long)(ticks * (double)TimeSpan.TicksPerSecond / Stopwatch.Frequency));
  }
}
