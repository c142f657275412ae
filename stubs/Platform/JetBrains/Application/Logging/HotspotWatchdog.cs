// Stand-in for the vendor platform's HotspotWatchdog: aggregates durations (in milliseconds) of a
// hot spot of the code.
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Logging
{
  public sealed class HotspotWatchdog : PerformanceAggregator<HotspotWatchdog>
  {
    public HotspotWatchdog(Lifetime lifetime, ILogger logger, string name) : base(lifetime, logger, name) { }

    public void AddValue(double milliseconds) => Add(milliseconds);

    /// <summary>The watchdog, which reports a measure above the limit (the interval is how often it may report).</summary>
    public HotspotWatchdog WithTimeLimitOnInterval(System.TimeSpan limit, System.TimeSpan interval) => this;

    /// <summary>Measures the time until the cookie is disposed.</summary>
    public System.IDisposable Measure()
    {
      var stopwatch = System.Diagnostics.Stopwatch.StartNew();
      return JetBrains.DataFlow.Disposable.CreateAction(() => AddValue(stopwatch.Elapsed.TotalMilliseconds));
    }
  }
}
