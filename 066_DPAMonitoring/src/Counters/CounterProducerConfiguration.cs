using System.Collections.Generic;
using System.Linq;
using DPA.Core.DataCollector;

namespace DPA.Monitoring.Counters
{
  /// <summary>
  /// A session's choice of counters and metrics, made from its settings: the event-counter
  /// providers to enable, and whether a counter or a metric is one the user asked for.
  /// </summary>
  public class CounterProducerConfiguration
  {
    private readonly CounterCollection myCounters;
    private readonly HashSet<string> myMetrics;

    public CounterProducerConfiguration(CounterProtocolSessionSettings settings)
    {
      myCounters = new CounterCollection(settings.Counters.ToList(), settings.CounterProviders.ToDictionary(x => x.Key, x => x.Value));
      myMetrics = new HashSet<string>(settings.Metrics);
    }

    public IReadOnlyList<CountersProviderInfo> CounterProviders => myCounters.CounterProviders;

    public bool IsCounterEnabled(string provider, string counter) => myCounters.Contains(provider, counter);

    /// <summary>A meter named alone enables all its instruments; "meter\instrument" enables one.</summary>
    public bool IsMetricEnabled(string meterName, string instrumentName) =>
      myMetrics.Contains(meterName) || myMetrics.Contains(meterName + "\\" + instrumentName);
  }

  /// <summary>
  /// Reads the counters setting: each entry is a provider alone (all its counters) or
  /// "provider[counter1,counter2]".
  /// </summary>
  internal static class CounterCollectionParser
  {
    internal static Dictionary<string, string[]> Parse(IReadOnlyCollection<string> counterProviderCollectionStrings)
    {
      var result = new Dictionary<string, string[]>();
      foreach (var entry in counterProviderCollectionStrings.Select(x => x.Trim()).Where(x => x.Length > 0))
      {
        var open = entry.IndexOf('[');
        if (open < 0 || !entry.EndsWith("]"))
        {
          result[entry] = null;
          continue;
        }
        var provider = entry.Substring(0, open).Trim();
        var counters = entry.Substring(open + 1, entry.Length - open - 2).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
        // A provider named twice keeps all the counters named for it.
        result[provider] = result.TryGetValue(provider, out var known) && known != null ? known.Union(counters).ToArray() : counters;
      }
      return result;
    }
  }
}
