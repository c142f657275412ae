/*
 * Keeps per-cache-type counts of events not yet persisted and mirrors them into solution-scoped
 * settings, which are read back the next time the component is constructed. At construction, the
 * stored counts for classes and symbols seed an inner counter that does the actual counting;
 * Update, Get and Reset only delegate to it. When the inner counter signals a change, a grouping
 * event gathers the signals over 50 ms and then writes each current count back to its settings
 * property.
 */
using System;
using System.Collections.Concurrent;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using static JetBrains.Application.Settings.WellKnownRootKeys;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache.CacheEventsCounter;
using JetBrains.RdBackend.Common.Resources;
using JetBrains.Threading;


namespace JetBrains.Rider.Backend.Features.Search.Semantic;

/// <summary>
/// Settings entries read and written by IndexEventsCounters; both counts default to 0 when nothing
/// has been stored.
/// </summary>
[SettingsKey(typeof(EnvironmentSettings), typeof(Strings), nameof(Strings.IndexEventsCountSettingsDescription))]
public class IndexEventsCountSettings
{
    [SettingsEntry(0L, typeof(Strings), nameof(Strings.IndexClassEventsNotPersistedCountDescription))]
    public long ClassEventsNotPersistedCount;

    [SettingsEntry(0L, typeof(Strings), nameof(Strings.IndexSymbolEventsNotPersistedCountDescription))]
    public long SymbolEventsNotPersistedCount;
}


[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class IndexEventsCounters : ICacheEventsCounter
{
    /// <summary>
    /// Live settings properties bound to the solution context, one per cache type; only Classes and
    /// Symbols are added, and entries are removed when the lifetime ends.
    /// </summary>
    private readonly ConcurrentDictionary<CacheType, IProperty<long>> myEventsNotPersistedCounts;
    private readonly ICacheEventsCounter myInnerEventsCounter;

    public IndexEventsCounters(Lifetime lifetime, ISettingsStore store, ISolution solution, IShellLocks shellLocks)
    {
        var settings = store.BindToContextLive(lifetime, ContextRange.Custom(solution.ToDataContext(), solution.ToDataContext()));
        var counts = new ConcurrentDictionary<CacheType, IProperty<long>>();
        DictionaryEx.Add(counts, lifetime, CacheType.Classes, settings.GetValueProperty<IndexEventsCountSettings, long>(lifetime, key => key.ClassEventsNotPersistedCount));
        DictionaryEx.Add(counts, lifetime, CacheType.Symbols, settings.GetValueProperty<IndexEventsCountSettings, long>(lifetime, key => key.SymbolEventsNotPersistedCount));
        myEventsNotPersistedCounts = counts;
        // The array is indexed by the enum's integer value, so CacheType values must run from 0 to
        // one less than the member count.
        var currentCounters = new long[Enum.GetNames(typeof(CacheType)).Length];
        foreach (CacheType cacheType in Enum.GetValues(typeof(CacheType)))
        {
            // Every CacheType member needs an entry added above, or this indexer throws
            // KeyNotFoundException.
            currentCounters[(int)cacheType] = myEventsNotPersistedCounts[cacheType].GetValue();
        }
        myInnerEventsCounter = new global::JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache.CacheEventsCounter.CacheEventsCounter(currentCounters);
        // Signals that arrive within 50 ms of each other collapse into one OnCounterChanged call,
        // so settings are not rewritten on every event.
        var trigger = shellLocks.CreateGroupingEvent(
            lifetime, "Update not persisted counter", TimeSpan.FromMilliseconds(50), OnCounterChanged);
        // EventsCountUpdated is the grouping event's input, so firing it from outside also
        // schedules a save.
        EventsCountUpdated = trigger.Incoming;
        myInnerEventsCounter.EventsCountUpdated.FlowInto(lifetime, EventsCountUpdated);
    }
    /// <summary>
    /// Copies the inner counter's current values into the settings properties, only for the cache
    /// types that have a settings entry.
    /// </summary>
    private void OnCounterChanged()
    {
        foreach (var cacheType in myEventsNotPersistedCounts.Keys)
        {
            var count = Get(cacheType);
            myEventsNotPersistedCounts[cacheType].SetValue(count);
        }
    }
    public void Update(CacheType cacheType, long diff)
    {
        myInnerEventsCounter.Update(cacheType, diff);
    }
    public long Get(CacheType cacheType)
    {
        return myInnerEventsCounter.Get(cacheType);
    }
    public void Reset(CacheType cacheType)
    {
        myInnerEventsCounter.Reset(cacheType);
    }
    public ISimpleSignal EventsCountUpdated { get; }
}
