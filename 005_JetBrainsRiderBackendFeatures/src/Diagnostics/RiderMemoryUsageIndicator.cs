/*
 * Feeds live memory and protocol traffic figures to the frontend's memory indicator. For each
 * solution in the model, while the indicator's IsEnable flag is true, a one-second timer fills
 * State with a new RdMemoryUsageState. That state counts bytes written and read on each running
 * MSBuild runner session's wire and on the main wire. The GcCollect signal triggers a full
 * collection on request. GetState is public and static, so other diagnostics code can call it with
 * no protocols to get only memory and GC figures.
 */
using System;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.SolBuilderDuo.ConsoleRunner;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.RdBackend.Common.Features;
using Base = JetBrains.Rd.Impl.SocketWire.Base;


namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [SolutionComponent]
  public class RiderMemoryUsageIndicator
  {
    public RiderMemoryUsageIndicator(Lifetime lifetime, SolutionModel solutionModel, MsBuildExeBuildRunner msBuildExeBuildRunner)
    {
      // The callback runs for each solution, and its lifetime c ends when that solution goes away,
      // which also removes the handlers set up below.
      solutionModel.Solutions.View(lifetime, (c, _, solution) =>
      {
        var rdIndicator = solution.GetDiagnosticsModel().MemoryUsageIndicator;
        // Lifetime b ends when IsEnable turns false, which stops the timer. Polling costs nothing
        // while the indicator is off.
        rdIndicator.IsEnable.WhenTrue(c, b =>
        {
          // Sessions whose wire has no socket base are dropped. The main protocol entry is added
          // last, and only when its wire has a base.
          Util.TimerUtil.CreateTimer(b, TimeSpan.FromSeconds(1), () =>
          {
            // Observe the MSBuild runner only for JB MSBuild
            var protocols = msBuildExeBuildRunner.RunningSessions
              .Select(it => it.GetProtoOrThrow().Wire.GetWireBase())
              .WhereNotNull().Select(it => Pair.Of("MSBuild runner - " + it.Id, it))
              .Concat(rdIndicator.GetProtoOrThrow().Wire.GetWireBase() is { } x
                ? new[] { Pair.Of("Main", x) }
                : new Pair<string, Base>[0])
              .ToArray();

            rdIndicator.State.Value = GetState(protocols);
          });
        });
        rdIndicator.GcCollect.Advise(c, () => GcUtil.UltraCollect());
      });
    }

    public static RdMemoryUsageState GetState(params Pair<string, Base>[] protocols)
    {
      var process = System.Diagnostics.Process.GetCurrentProcess();
      return new RdMemoryUsageState(
        process.PrivateMemorySize64, 
        process.VirtualMemorySize64, 
        process.WorkingSet64, 
        GC.GetTotalMemory(false), 
        Enumerable.Range(0, GC.MaxGeneration + 1).Select(GC.CollectionCount).ToList(), 
        GcUtil.LohCollectionCount,
        protocols.ToList(it => new RdProtocolStatistic(it.First, it.Second.WrittenBytesCount, it.Second.ReadBytesCount)));
    }
  }
}
