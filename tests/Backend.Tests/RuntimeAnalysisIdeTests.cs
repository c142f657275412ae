using System;
using System.IO;
using System.Linq;
using System.Threading;
using DPA.Core.Settings;
using DPA.Monitoring.Counters.CountersProviders;
using JetBrains.Application.Settings;
using JetBrains.DPA.Ide.Rider.Monitoring.Settings;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using Xunit;

// The runtime analysis' IDE side (parts 063, 064) in the backend's host.
public class RuntimeAnalysisIdeTests
{
  // The IDE turns the analysis on in an open solution (its integration level, the collector it
  // runs, the monitoring's start) once the backend has filled the model: the IDE side's entry point starts the analysis' backend process,
  // and what the backend answers reaches the IDE's model: the analysis and the monitoring ready, the
  // build configuration's issues ready to show.
  [Fact]
  public void TheIdeSideStartsTheAnalysisBackendOfAnOpenSolution()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var state = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var dpa = solution.GetDpaModel();
      var flow = solution.GetDpaRiderProcessControlFlow();
      // The IDE changes the values once the backend has bound its settings to the model.
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => dpa.MonitoringStartMode.HasValue), TimeSpan.FromMinutes(1)), "the backend did not bind its settings");
      scheduler.Queue(() =>
      {
        dpa.CollectorMode.Value = DpaCollectorMode.EventPipe;
        dpa.MonitoringStartMode.Value = MonitoringStartMode.RunAndKeepMonitoring;
        dpa.IntegrationLevel.Value = 10;
      });
      SpinWait.SpinUntil(() => scheduler.OnIde(() => flow.DpaReady.Value && flow.MonitoringReady.Value && dpa.IsHighlightingsReady.Value), TimeSpan.FromMinutes(1));
      var ready = scheduler.OnIde(() => (flow.DpaReady.Value, flow.MonitoringReady.Value, dpa.IsHighlightingsReady.Value));
      // The IDE shows the tool window: its tabs get the lists of the issues, the allocations' first.
      scheduler.Queue(() => dpa.IsToolWindowVisible.Value = true);
      SpinWait.SpinUntil(() => scheduler.OnIde(() => dpa.MemoryTab.HasValue), TimeSpan.FromSeconds(30));
      return (ready, tab: scheduler.OnIde(() => dpa.MemoryTab.HasValue ? dpa.MemoryTab.Value : null));
    });
    Assert.Equal((true, true, true), state.ready);
    Assert.Equal(new[] { "Issue", "Amount" }, Assert.IsType<JetBrains.Rider.Model.UIAutomation.BeTreeGrid>(state.tab).Columns);
  }

  // The usage statistics of the monitoring's settings count, for the open solution, the counters'
  // and the metrics' entries (the defaults among them) and those of them turned on.
  [Fact]
  public void TheMonitoringSettingsUsagesCountTheEntriesTurnedOn()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (_, container, solution) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var collector = solution.GetComponent<MonitoringSettingsUsagesCollector>();
    (int, int) Count(string eventId) =>
      collector.GetMetricsAsync(lifetime).Result.Where(m => m.EventId == eventId).Select(m => ((int)m.Data["total_count"], (int)m.Data["enabled_count"])).Single();
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    settings.SetIndexedValue((MonitoringSettings s) => s.Counters, SystemNetHttpProvider.ProviderName, false);
    var (counters, countersOn) = Count("Counters");
    var (metrics, metricsOn) = Count("Metrics");
    try
    {
      settings.SetIndexedValue((MonitoringSettings s) => s.Counters, SystemNetHttpProvider.ProviderName, true);
      settings.SetIndexedValue((MonitoringSettings s) => s.Metrics, "test-metric-on", true);
      settings.SetIndexedValue((MonitoringSettings s) => s.Metrics, "test-metric-off", false);
      Assert.Equal((counters, countersOn + 1), Count("Counters"));
      Assert.Equal((metrics + 2, metricsOn + 1), Count("Metrics"));
    }
    finally
    {
      settings.RemoveIndexedValue((MonitoringSettings s) => s.Counters, SystemNetHttpProvider.ProviderName);
      settings.RemoveIndexedValue((MonitoringSettings s) => s.Metrics, "test-metric-on");
      settings.RemoveIndexedValue((MonitoringSettings s) => s.Metrics, "test-metric-off");
    }
  }

  // The analysis' general options page, which the options dialog opens by its id: its check box
  // turns the analysis during debugging on and off.
  [Fact]
  public void TheGeneralOptionsPageTurnsTheAnalysisDuringDebugging()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    var before = settings.GetValue((DpaSettings s) => s.IsEnabledInDebug);
    try
    {
      var page = (JetBrains.IDE.UI.Options.BeSimpleOptionsPage)container.GetComponent<JetBrains.IDE.UI.Options.OptionsPagesHost>().CreatePage(definition.Lifetime, "RiderDpaPageId");
      var checkBox = page.Content.Items.OfType<JetBrains.Rider.Model.UIAutomation.BeCheckbox>().Single();
      Assert.Equal(before, checkBox.Property.Value);
      checkBox.Property.Value = !before;
      Assert.Equal(!before, settings.GetValue((DpaSettings s) => s.IsEnabledInDebug));
    }
    finally
    {
      settings.SetValue((DpaSettings s) => s.IsEnabledInDebug, before);
    }
  }

  // The monitoring's options page, which the options dialog opens by its id: its choice of when the
  // monitoring starts (always off, during debugging, always on) sets the monitoring's start mode.
  [Fact]
  public void TheMonitoringOptionsPageChoosesWhenTheMonitoringStarts()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    var before = settings.GetValue((MonitoringSettings s) => s.StartMode);
    try
    {
      var page = (JetBrains.IDE.UI.Options.BeSimpleOptionsPage)container.GetComponent<JetBrains.IDE.UI.Options.OptionsPagesHost>().CreatePage(definition.Lifetime, "MonitoringOptionsPageId");
      var startMode = page.Content.Items.OfType<JetBrains.Rider.Model.UIAutomation.BeRadioGroup>().Single();
      Assert.Equal(new[] { MonitoringStartMode.AlwaysOff, MonitoringStartMode.DuringDebugging, MonitoringStartMode.AlwaysOn }[startMode.SelectedIndex.Value], before);
      startMode.SelectedIndex.Value = 2;
      Assert.Equal(MonitoringStartMode.AlwaysOn, settings.GetValue((MonitoringSettings s) => s.StartMode));
      startMode.SelectedIndex.Value = 1;
      Assert.Equal(MonitoringStartMode.DuringDebugging, settings.GetValue((MonitoringSettings s) => s.StartMode));
    }
    finally
    {
      settings.SetValue((MonitoringSettings s) => s.StartMode, before);
    }
  }
}
