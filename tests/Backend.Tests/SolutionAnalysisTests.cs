using System;
using System.IO;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.Rider.Model;
using Xunit;

public class SolutionAnalysisTests
{
  // The IDE turns the solution-wide analysis on: the state of the analysis that the backend tells
  // follows it (from off to on, showing all warnings), and the settings that the backend answers
  // from say it is on.
  [Fact]
  public void TurnsTheSolutionWideAnalysisOnWhenTheIdeAsks()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var previous = Environment.GetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR");
    // The backend keeps the setting in a settings folder of its own.
    Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", Directory.CreateTempSubdirectory("settings").FullName);
    try
    {
      var (before, after, fromSettings) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
      {
        var model = solution.GetSolutionAnalysisModel();
        var state = (JetBrains.Rd.Impl.RdProperty<SolutionAnalysisState>)model.State;
        SpinWait.SpinUntil(() => scheduler.OnIde(() => model.HostReady.Value && state.HasValue), TimeSpan.FromSeconds(30));
        var before = scheduler.OnIde(() => state.Value);
        scheduler.Queue(() => ((ISignal<bool>)model.SetEnabled).Fire(true));
        SpinWait.SpinUntil(() => scheduler.OnIde(() => state.Value.Enabled), TimeSpan.FromSeconds(30));
        var fromSettings = ((JetBrains.Rd.Tasks.IRdCall<JetBrains.Core.Unit, bool>)model.GetEnabledFromBackendSettings).Sync(JetBrains.Core.Unit.Instance);
        return (before, scheduler.OnIde(() => state.Value), fromSettings);
      });
      Assert.False(before.Enabled);
      Assert.True(after.Enabled);
      Assert.Equal(SolutionAnalysisWarningsMode.Full, after.WarningsMode);
      Assert.True(fromSettings);
    }
    finally
    {
      Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", previous);
    }
  }

  // The open solution's analysis service is the product's, in place of the platform's: turning the
  // analysis on goes ahead with no warning (the platform's is a dialog that nobody confirms here).
  [Fact]
  public void TurnsTheAnalysisOnWithNoWarningThroughTheProductsService()
  {
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var service = (SolutionAnalysisServiceImpl)solution.GetComponent<SolutionAnalysisService>();
    Assert.True(service.ShowEnablingAnalysisWarning(null, null));
  }
}
