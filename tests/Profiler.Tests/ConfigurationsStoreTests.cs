/*
 * Checks that user edits to the configuration list are kept in a shared SettingsStore. One
 * transaction adds a configuration made from the Windows tracing template, removes a default by
 * its id and commits the list reversed. A second ConfigurationStoreManager over the same settings
 * then reads the result back.
 */
using System;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Model;
using Xunit;

public class ConfigurationsStoreTests
{
  /// <summary>
  /// Id of a default configuration; the test removes it and still expects it as Core's selected
  /// profile.
  /// </summary>
  private static readonly Guid Sampling = Guid.Parse("770F9402-ABB1-4DDD-A7B6-85FC4C0F4E9E");

  // A configuration that the user adds, a default one that the user removes and the new order are
  // kept in the settings as what differs from the defaults, and the store reads them back.
  [Fact]
  public void ConfigurationsStoreKeepsTheUsersChanges()
  {
    using var definition = Lifetime.Define();
    var settings = new SettingsStore(new Optional<AnyProductSettingsLocation>(null));
    var store = new ConfigurationStoreManager(definition.Lifetime, settings);
    var defaults = store.AllConfigurations.Value;
    var template = ConfigurationsStore.Templates.First(t => t.NodeType == typeof(JetBrains.Profiler.Configurations.Windows.Tracing));
    var added = ConfigurationsStore.CreateConfigurationFromTemplate(template, Guid.NewGuid());
    added.Name.Value = "My tracing";

    var transaction = store.CreateTransaction(definition.Lifetime);
    transaction.AddConfiguration(added.ConfigurationId, added);
    transaction.RemoveConfiguration(new ConfigurationId(Sampling));
    // Commits the whole list in reversed order, so the added entry comes first and the last
    // default comes second; one entry added and one removed keeps the count equal to the defaults'
    // count.
    transaction.UpdateAllAndCommit(transaction.AllConfigurations().Reverse().ToList());

    var read = new ConfigurationStoreManager(definition.Lifetime, settings).AllConfigurations.Value;
    Assert.Equal("My tracing", read[0].Name.Value);
    Assert.Equal(MeasureType.Tracing, Assert.IsType<PerformanceInfo>(read[0].Configuration.Info).MeasureType);
    Assert.DoesNotContain(read, e => e.ConfigurationId.Id == Sampling);
    Assert.Equal(defaults.Count, read.Count);
    Assert.Equal(defaults.Last().ConfigurationId, read[1].ConfigurationId);
    // Removing a configuration leaves the selection map as it was: Core still names the removed
    // id.
    Assert.Null(store.SelectedMapProfile.Get(Runtime.Managed));
    Assert.Equal(Sampling, store.SelectedMapProfile.Get(Runtime.Core).Id);
  }
}
