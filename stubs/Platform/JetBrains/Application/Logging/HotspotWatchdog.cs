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

    /// <summary>Adds the value; what the sample was (its details) the stand-in does not keep.</summary>
    public void AddValue(double milliseconds, object details) => Add(milliseconds);
  }
}
