// Stand-in for the vendor platform's performance aggregators: they collect the values of a
// measurement while their lifetime lasts, and when it ends log the count, the mean, the maximum, the
// chosen quantiles and, if asked, the total, as a structured event.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Logging
{
  public abstract class PerformanceAggregator<TSelf> where TSelf : PerformanceAggregator<TSelf>
  {
    private readonly List<double> myValues = new List<double>();
    private readonly List<double> myQuantiles = new List<double>();
    private readonly ILogger myLogger;
    private readonly string myName;
    private bool myTotal;

    protected PerformanceAggregator(Lifetime lifetime, ILogger logger, string name)
    {
      myLogger = logger;
      myName = name;
      // The summary is a measurement: it is logged in the platform's structured form.
      lifetime.OnTermination(() =>
      {
        if (myLogger.IsEnabled(JetBrains.Diagnostics.LoggingLevel.INFO))
          JetBrains.Diagnostics.Log.Publish(new LogEvent(DateTime.Now, JetBrains.Diagnostics.LoggingLevel.INFO, myLogger.Category, Summary(), null) { IsStructured = true });
      });
    }

    public TSelf WithQuantile(double quantile)
    {
      myQuantiles.Add(quantile);
      return (TSelf)this;
    }

    /// <summary>The 50th, 90th, 95th and 99th percentiles.</summary>
    public TSelf WithDefaultQuantiles() => WithQuantile(0.5).WithQuantile(0.9).WithQuantile(0.95).WithQuantile(0.99);

    public TSelf WithTotalElapsedTime()
    {
      myTotal = true;
      return (TSelf)this;
    }

    protected void Add(double value)
    {
      lock (myValues) myValues.Add(value);
    }

    /// <summary>The value at the quantile (0..1) of the values so far, the nearest rank; 0 with none.</summary>
    public double Quantile(double quantile)
    {
      lock (myValues)
      {
        if (myValues.Count == 0) return 0;
        var sorted = myValues.OrderBy(v => v).ToList();
        return sorted[Math.Clamp((int)Math.Ceiling(quantile * sorted.Count) - 1, 0, sorted.Count - 1)];
      }
    }

    public string Summary()
    {
      lock (myValues)
      {
        var text = $"{myName}: count={myValues.Count}";
        if (myValues.Count == 0) return text;
        text += $", mean={myValues.Average():0.##}, max={myValues.Max():0.##}";
        foreach (var quantile in myQuantiles) text += $", p{quantile * 100:0.#}={Quantile(quantile):0.##}";
        if (myTotal) text += $", total={myValues.Sum():0.##}";
        return text;
      }
    }
  }
}
