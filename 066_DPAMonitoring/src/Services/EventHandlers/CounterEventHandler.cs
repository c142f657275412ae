using DPA.Core.DataCollector.Dal.EventCounters;
using DPA.Core.Session;
using DPA.Monitoring.Counters;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers
{
  /// <summary>
  /// Keeps the session's event counters that the settings ask for: a summing counter as its running
  /// total, an averaging one as its last mean, each under its provider and its shown name.
  /// </summary>
  public class CounterEventHandler
  {
    public CounterEventHandler(IMonitoringSessionDataContainer sessionDataContainer, IClrEvents clrEvents,
      CounterProducerConfiguration configuration, Lifetime lifetime)
    {
      var totals = new System.Collections.Generic.Dictionary<(string, string), double>();
      clrEvents.OnSumEventCounter.Advise(lifetime, counter =>
      {
        if (!configuration.IsCounterEnabled(counter.ProviderName, counter.Name)) return;
        var key = (counter.ProviderName, counter.Name);
        lock (totals)
        {
          var total = totals.GetValueOrDefault(key) + counter.Increment;
          totals[key] = total;
          sessionDataContainer.SetCounter(new Counter(counter.ProviderName, NameOf(counter.Name, counter.DisplayName), System.Math.Round(total, 2)));
        }
      });
      clrEvents.OnMeanEventCounter.Advise(lifetime, counter =>
      {
        if (!configuration.IsCounterEnabled(counter.ProviderName, counter.Name)) return;
        sessionDataContainer.SetCounter(new Counter(counter.ProviderName, NameOf(counter.Name, counter.DisplayName), System.Math.Round(counter.Mean, 2)));
      });
    }

    private static string NameOf(string name, string displayName) => string.IsNullOrEmpty(displayName) ? name : displayName;
  }
}
