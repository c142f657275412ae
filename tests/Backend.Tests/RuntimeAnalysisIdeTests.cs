using System;
using System.IO;
using System.Threading;
using JetBrains.Rider.Model;
using Xunit;

// The runtime analysis' IDE side (parts 063, 064) in the backend's host.
public class RuntimeAnalysisIdeTests
{
  // The IDE turns the analysis on in an open solution (its integration level, the collector it
  // runs, the monitoring's start): the IDE side's entry point starts the analysis' backend process,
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
      scheduler.Queue(() =>
      {
        dpa.CollectorMode.Value = DpaCollectorMode.EventPipe;
        dpa.MonitoringStartMode.Value = MonitoringStartMode.RunAndKeepMonitoring;
        dpa.IntegrationLevel.Value = 10;
      });
      SpinWait.SpinUntil(() => flow.DpaReady.Value && flow.MonitoringReady.Value && dpa.IsHighlightingsReady.Value, TimeSpan.FromMinutes(1));
      return (flow.DpaReady.Value, flow.MonitoringReady.Value, dpa.IsHighlightingsReady.Value);
    });
    Assert.Equal((true, true, true), state);
  }
}
