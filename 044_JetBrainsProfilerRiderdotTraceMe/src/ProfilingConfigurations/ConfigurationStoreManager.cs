/*
 * Builds the list of profiling configurations from the built-in defaults and the stored overrides,
 * and writes edits back as overrides only. Read starts from the defaults not flagged removed, then
 * replaces or adds entries stored by id. It sorts them by stored position, then by default
 * position, and puts the rest last. A settings change reruns Read, publishes the new list and
 * raises the signal that the three selected-configuration maps are built on. Edits go through a
 * Transaction that copies the current list, records removals and writes back only what differs
 * from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configurations;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations
{
  /// <summary>
  /// The profiling configurations of the user: the built-in defaults of ConfigurationsStore with the
  /// user's changes from the settings, in their order, and the configuration selected for each
  /// runtime. Only what differs from the defaults is stored.
  /// </summary>
  [ShellComponent]
  public class ConfigurationStoreManager
  {
    private readonly IContextBoundSettingsStore mySettings;
    private readonly ConfigurationConverter myConverter = new ConfigurationConverter(new HostXmlResurrector());
    private readonly IDataController<ImmutableList<ConfigurationEntry>> myAllConfigurations;

    public ConfigurationStoreManager(Lifetime lifetime, ISettingsStore settingsStore)
    {
      // Bound application-wide; every read and write in this class goes through this one store.
      mySettings = settingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      // Read once at construction, so AllConfigurations has a value before any settings change.
      myAllConfigurations = DataProviders.Create(Read());
      var updated = DataProviders.CreateSignal();
      // Any change under the ConfigurationsStore key, a Transaction commit included, reloads the
      // whole list. The list is set before the signal is raised, so listeners see the new list.
      // The subscription ends with the lifetime.
      settingsStore.AdviseChange(lifetime, settingsStore.Schema.GetKey<ConfigurationsStore>(), () =>
      {
        myAllConfigurations.Value = Read();
        updated.Raise();
      });
      SelectedMapProfile = BuildSelected(updated, ConfigurationsStore.SelectedProfileConfigurationIdExpr, ConfigurationsStore.DefaultSelectedProfileConfigurationId);
      SelectedMapAttach = BuildSelected(updated, ConfigurationsStore.SelectedAttachConfigurationIdExpr, ConfigurationsStore.DefaultSelectedAttachConfigurationId);
      SelectedMapProfileTests = BuildSelected(updated, ConfigurationsStore.SelectedProfileTestsConfigurationIdExpr, ConfigurationsStore.DefaultSelectedProfileTestsConfigurationId);
    }

    public IDataProvider<ImmutableList<ConfigurationEntry>> AllConfigurations => myAllConfigurations;

    public SelectedConfigurations SelectedMapProfile { get; }
    public SelectedConfigurations SelectedMapAttach { get; }
    public SelectedConfigurations SelectedMapProfileTests { get; }

    public Transaction CreateTransaction(Lifetime lifetime) => new Transaction(this);

    /// <summary>
    /// A runtime that the defaults do not name has no selected configuration until the user picks
    /// one.
    /// </summary>
    private SelectedConfigurations BuildSelected(IDataSignal updated, Expression<Func<ConfigurationsStore, IIndexedEntry<Runtime, Guid>>> entry, Dictionary<Runtime, Guid> defaults) =>
      SelectedConfigurations.Build(mySettings, updated, entry, new StoredIndexedEntry<Runtime, Guid>(mySettings, entry),
        Enum.GetValues<Runtime>().ToDictionary(runtime => runtime, runtime => defaults.GetValueOrDefault(runtime)));

    private ImmutableList<ConfigurationEntry> Read()
    {
      var removed = mySettings.EnumIndexedValues(ConfigurationsStore.RemovedDefaultConfigurationsExpr);
      // A default is dropped only when its removed flag is stored and true; a stored false keeps
      // it.
      var lines = ConfigurationsStore.DefaultConfigurations.Where(pair => !(removed.TryGetValue(pair.Key, out var isRemoved) && isRemoved)).ToDictionary(pair => pair.Key, pair => pair.Value);
      // A stored line replaces the default with the same id, or adds a configuration of its own.
      foreach (var (id, line) in mySettings.EnumIndexedValues(ConfigurationsStore.ConfigurationsExpr))
        lines[id] = line;
      var ordering = mySettings.EnumIndexedValues(ConfigurationsStore.ConfigurationsOrderingExpr);
      // Example: defaults A (position 0) and B (position 1), B flagged removed, a new entry C
      // stored at 0 and A stored at 1: the list is C, A. An entry with neither a stored nor a
      // default position sorts last with int.MaxValue.
      return lines.Select(pair => myConverter.From(pair.Value))
        .OrderBy(entry => ordering.TryGetValue(entry.ConfigurationId.Id, out var index) ? index
          : ConfigurationsStore.DefaultConfigurationsOrdering.TryGetValue(entry.ConfigurationId.Id, out var defaultIndex) ? defaultIndex : int.MaxValue)
        .ToImmutableList();
    }

    /// <summary>
    /// The changes of an editing dialog: additions and removals are kept until the dialog saves the
    /// whole list, in its order.
    /// </summary>
    public sealed class Transaction
    {
      private readonly ConfigurationStoreManager myManager;
      private readonly List<ConfigurationEntry> myConfigurations;
      /// <summary>
      /// Ids removed in this transaction; adding an id again takes it out of this set.
      /// </summary>
      private readonly HashSet<Guid> myRemoved = new HashSet<Guid>();

      internal Transaction(ConfigurationStoreManager manager)
      {
        myManager = manager;
        // A private copy, so edits do not change AllConfigurations until a commit makes the
        // settings reload it.
        myConfigurations = manager.AllConfigurations.Value.ToList();
      }

      public IEnumerable<ConfigurationEntry> AllConfigurations() => myConfigurations;

      public void AddConfiguration(ConfigurationId id, ConfigurationEntry entry)
      {
        myRemoved.Remove(id.Id);
        myConfigurations.Add(entry);
      }

      public void RemoveConfiguration(ConfigurationId id)
      {
        myRemoved.Add(id.Id);
        // Every entry with the id goes, so an id added twice is removed at once.
        myConfigurations.RemoveAll(entry => entry.ConfigurationId.Equals(id));
      }

      /// <summary>
      /// The given list, not the transaction's own copy, is what gets saved; its order becomes the
      /// stored positions.
      /// </summary>
      public void UpdateAllAndCommit(IEnumerable<ConfigurationEntry> configurations)
      {
        var settings = myManager.mySettings;
        foreach (var id in myRemoved)
        {
          settings.RemoveIndexedValue(ConfigurationsStore.ConfigurationsExpr, id);
          settings.RemoveIndexedValue(ConfigurationsStore.ConfigurationsOrderingExpr, id);
          // Dropping a default's override is not enough, since Read would bring the default back;
          // the default is flagged removed instead.
          if (ConfigurationsStore.DefaultConfigurations.ContainsKey(id))
            settings.SetIndexedValue(ConfigurationsStore.RemovedDefaultConfigurationsExpr, id, true);
        }

        var index = 0;
        foreach (var entry in configurations)
        {
          var id = entry.ConfigurationId.Id;
          var line = ConfigurationConverter.Serialize(entry);
          // An entry that serializes exactly like its default clears any stored line, so only real
          // differences are stored.
          if (ConfigurationsStore.DefaultConfigurations.TryGetValue(id, out var defaultLine) && defaultLine == line)
            settings.RemoveIndexedValue(ConfigurationsStore.ConfigurationsExpr, id);
          else
            settings.SetIndexedValue(ConfigurationsStore.ConfigurationsExpr, id, line);
          // Positions likewise: a default whose default position is 2, saved as the third entry
          // (index 2), stores nothing; saved first, it stores 0.
          if (ConfigurationsStore.DefaultConfigurationsOrdering.TryGetValue(id, out var defaultIndex) && defaultIndex == index)
            settings.RemoveIndexedValue(ConfigurationsStore.ConfigurationsOrderingExpr, id);
          else
            settings.SetIndexedValue(ConfigurationsStore.ConfigurationsOrderingExpr, id, index);
          index++;
        }
      }
    }

    /// <summary>
    /// An indexed entry of the settings, read at each look-up.
    /// </summary>
    private sealed class StoredIndexedEntry<TIndex, TValue> : IIndexedEntry<TIndex, TValue>
    {
      private readonly IContextBoundSettingsStore mySettings;
      private readonly Expression<Func<ConfigurationsStore, IIndexedEntry<TIndex, TValue>>> myEntry;

      public StoredIndexedEntry(IContextBoundSettingsStore settings, Expression<Func<ConfigurationsStore, IIndexedEntry<TIndex, TValue>>> entry)
      {
        mySettings = settings;
        myEntry = entry;
      }

      /// <summary>
      /// Enumerates all indexed values on every call, so a look-up reflects the settings at that
      /// moment.
      /// </summary>
      public bool TryGet(TIndex index, out TValue value) => mySettings.EnumIndexedValues(myEntry).TryGetValue(index, out value);
    }
  }
}
