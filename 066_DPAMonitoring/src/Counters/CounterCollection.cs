/*
 * Tracks which counters are enabled for each provider and answers lookups against that set. A
 * provider whose counter array is null accepts any counter, and provider GUIDs are joined in only
 * when listing providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.DataCollector;
using JetBrains.Util;

namespace DPA.Monitoring.Counters
{
  internal sealed class CounterCollection
  {
    private readonly Dictionary<string, string[]> myCounters;
    private readonly Dictionary<string, Guid> myCounterProvidersGuids;

    internal CounterCollection()
    {
      // Empty collection: Contains returns false for every input, and CounterProviders is an empty
      // list.
      myCounters = new Dictionary<string, string[]>();
      myCounterProvidersGuids = new Dictionary<string, Guid>();
    }

    internal CounterCollection(IReadOnlyCollection<string> counterProviderCollectionStrings,
      Dictionary<string, Guid> counterProvidersGuids)
    {
      myCounters = CounterCollectionParser.Parse(counterProviderCollectionStrings);
      myCounterProvidersGuids = counterProvidersGuids;
    }

    internal List<CountersProviderInfo> CounterProviders
    {
      get
      {
        // Providers missing from the GUID map get Guid.Empty, passed as the fallback to the
        // IDictionary lookup.
        return myCounters
          .Select(counter => counter.Key).Distinct()
          .Select(provider => new CountersProviderInfo(provider,
            ((IDictionary<string, Guid>) myCounterProvidersGuids).TryGetValue(provider, Guid.Empty))).ToList();
      }
    }

    internal bool Contains(string provider, string counter)
    {
      // An absent provider gives false, and a provider present with a null array gives true for
      // any counter.
      return myCounters.TryGetValue(provider, out var counters)
             && (counters == null || counters.Contains(counter));
    }
  }
}
