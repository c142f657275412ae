/*
 * Keeps one selected configuration per runtime in settings, falling back to a per-runtime default.
 * Reads go through the indexed entry, writes through setter and remover delegates that Build binds
 * to the live settings store. The default Guid stands for no selection in both directions, and
 * Updated is only passed through here, never raised.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Configurations;
using JetBrains.Rider.Model;
using ConfigurationId = JetBrains.Rider.Model.ConfigurationId;

namespace JetBrains.Profiler.Configurations
{
  public class SelectedConfigurations
  {
    private readonly IIndexedEntry<Runtime, Guid> myIndexedEntry;
    [NotNull] private readonly Action<Runtime, Guid> mySetter;
    [NotNull] private readonly Action<Runtime> myRemover;
    [NotNull] public IDataSignal Updated;
    private readonly Dictionary<Runtime, Guid> myDefaultMap;

    private SelectedConfigurations([NotNull] IIndexedEntry<Runtime, Guid> indexedEntry, [NotNull] Action<Runtime, Guid> setter, [NotNull] Action<Runtime> remover, 
      [NotNull] IDataSignal updated, [NotNull] Dictionary<Runtime, Guid> defaultMap)
    {
      myIndexedEntry = indexedEntry;
      mySetter = setter;
      myRemover = remover;
      Updated = updated;
      myDefaultMap = defaultMap;
    }

    /// <summary>
    /// A runtime with no stored entry gets its default; a stored default Guid gives null, an
    /// explicit no-selection.
    /// </summary>
    [CanBeNull]
    public ConfigurationId Get(Runtime runtime)
    {
      if (!myIndexedEntry.TryGet(runtime, out Guid guid))
      {
        return GetDefault(runtime);
      }
      return ToConfigurationId(guid);
    }

    private static ConfigurationId? ToConfigurationId(Guid guid)
    {
      return guid == default ? (ConfigurationId?) null : new ConfigurationId(guid);
    }
    
    /// <summary>
    /// A value equal to the runtime's default removes the stored entry so the runtime keeps
    /// following the default: with default A, Set(r, A) removes and Get(r) then returns A.
    /// Otherwise the id is stored, with null written as the default Guid.
    /// </summary>
    public void Set(Runtime runtime, [CanBeNull] ConfigurationId configurationId)
    {
      if (EqualityComparer<ConfigurationId?>.Default.Equals(GetDefault(runtime), configurationId))
      {
        myRemover(runtime);
      }
      else
      {
        mySetter(runtime, ToGuid(configurationId));
      }
    }
    
    private static Guid ToGuid(ConfigurationId? configurationId)
    {

      return configurationId?.Id ?? default;
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for a runtime missing from the default map; Set
    /// always reaches it, Get only when nothing is stored.
    /// </summary>
    [CanBeNull]
    private ConfigurationId? GetDefault(Runtime runtime)
    {
      return ToConfigurationId(myDefaultMap[runtime]);
    }

    /// <summary>
    /// The delegates capture liveSettings and mapExpression and touch the store only when Set runs.
    /// </summary>
    public static SelectedConfigurations Build([CanBeNull] IContextBoundSettingsStore liveSettings, [NotNull] IDataSignal updateSignal, Expression<Func<ConfigurationsStore, IIndexedEntry<Runtime, Guid>>> mapExpression, [NotNull] IIndexedEntry<Runtime, Guid> indexedEntry, Dictionary<Runtime, Guid> defaultMap)
    {
      return new SelectedConfigurations(indexedEntry, (runtime, id) =>
      {
        liveSettings.SetIndexedValue(mapExpression, runtime, id);
      }, runtime =>
      {
        liveSettings.RemoveIndexedValue(mapExpression, runtime);
      }, updateSignal, defaultMap);
    }
  }
}
