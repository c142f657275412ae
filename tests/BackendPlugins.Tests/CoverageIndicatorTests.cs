/*
 * Starts the backend host as its own process with a solution folder, plays the IDE over the Rd
 * protocol and checks the coverage indicator's first state. The indicator model is taken from
 * whichever solution the backend adds. It is made Visible, and then IndicatorInfo and
 * SummaryViewModel are read. Shutdown is requested in finally, and the process tree is killed if
 * it has not exited within 30 seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using Xunit;

public class CoverageIndicatorTests
{
  // The IDE shows the coverage indicator of an open solution: the backend answers with what it
  // shows (nothing covered yet, nothing failed, continuous testing off) and its summary control.
  [Fact]
  public void ShownIndicatorGetsTheCoverageState()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    RdDotCoverCoverageIndicatorHost indicator = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => indicator = solution.GetDotCoverModel().CoverageIndicatorHost);
    var folder = Directory.CreateTempSubdirectory("coverage-solution-").FullName;
    using var backend = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port, folder })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => indicator != null, TimeSpan.FromMinutes(2)), "no solution");
      scheduler.Queue(() => indicator.Visible.Value = true);

      // IndicatorInfo must both hold a value and have it be non-null; both checks run on the
      // scheduler.
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => indicator.IndicatorInfo.Maybe.HasValue && indicator.IndicatorInfo.Value != null), TimeSpan.FromSeconds(30)), "the indicator got no state");
      var info = scheduler.OnIde(() => indicator.IndicatorInfo.Value);
      Assert.Equal(RdDotCoverCoverageIndicatorStateType.Uncover, info.State);
      Assert.False(info.Failed);
      Assert.False(info.ContinuousTestingOn);
      Assert.Equal("CoveragePercent", info.Tooltip);
      Assert.IsType<BeGrid>(scheduler.OnIde(() => indicator.SummaryViewModel.Value));
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      // Kill(true) ends the backend together with the processes it started.
      if (!backend.WaitForExit(30_000)) backend.Kill(true);
    }
  }
}
