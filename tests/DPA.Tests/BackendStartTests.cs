using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DPA.Core.DataCollector;
using DPA.Core.Model;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

namespace DPA.Tests
{
  /// <summary>The backend as its Main starts it, with the test playing the IDE over the loopback protocol.</summary>
  public class BackendStartTests
  {
    private static bool WaitFor(Func<bool> condition) => SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(30));

    private static void OnScheduler(IScheduler scheduler, Action action)
    {
      using var done = new ManualResetEventSlim();
      scheduler.Queue(() =>
      {
        try { action(); }
        finally { done.Set(); }
      });
      done.Wait();
    }

    [Fact]
    public void TheBackendFollowsTheSolutionAndGivesAStartedProcessAMonitoringSession()
    {
      var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      var lifetimeDefinition = Lifetime.Define();
      var lifetime = lifetimeDefinition.Lifetime;
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
      var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
      var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
      DpaProtocolRoot root = null;
      DpaRiderModel rider = null;
      OnScheduler(scheduler, () =>
      {
        var facade = new ReflectionSerializersFacade();
        root = facade.InitBind(new DpaProtocolRoot(), lifetime, protocol);
        rider = facade.InitBind(new DpaRiderModel(), lifetime, protocol);
      });
      var backend = Task.Factory.StartNew(() => JetBrains.DPA.Protocol.Backend.Program.Main(new[] { wire.Port.ToString() }), TaskCreationOptions.LongRunning);
      Assert.True(WaitFor(() => wire.Connected.Value));

      var configuration = new BuildConfigurationInfo { Identity = new BuildConfigurationId("Debug"), Name = "Debug" };
      var solution = new DpaProtocolSolution();
      var monitoring = new MonitoringProtocolModel();
      OnScheduler(scheduler, () =>
      {
        root.MonitoringStatistics.Value = new MonitoringProtocolStatistics();
        root.DpaSolution.Value = solution;
        solution.GetMethodsWithDpaAttribute.Set((_, _) => RdTask.Successful(Array.Empty<string>()));
        solution.CollectorControllerMode.Value = CollectorControllerMode.EventPipe;
        solution.CounterProtocolSessionSettings.Value = new DPA.Monitoring.Counters.CounterProtocolSessionSettings(500, Array.Empty<string>(),
          new System.Collections.Generic.Dictionary<string, Guid>(), Array.Empty<string>(), 10, 10);
        solution.RefreshInterval.Value = 500;
        solution.DatabasePath.Value = FileSystemPath.Parse(folder).Combine("Analysis");
        solution.MonitoringDatabasePath.Value = FileSystemPath.Parse(folder).Combine("Monitoring");
        solution.ProcessingScopes[configuration] = new DpaProtocolProcessingScope();
        solution.DpaEnabled.Value = true;
        rider.Monitoring.Value = monitoring;
        solution.StartMode.Value = ProtocolMonitoringStartMode.RunAndKeepMonitoring;
      });
      Assert.True(WaitFor(() => rider.DpaReady.Value && rider.MonitoringReady.Value));

      // The IDE starts a process: the monitoring keeps a session of it until the IDE discards it.
      var result = ((IRdCall<RiderProcessStart, RiderProcessResult>)rider.ProcessStarting).Sync(
        new RiderProcessStart("Debug", "Debug", false, false, "/bin/app", 4242, null, null, null, null));
      Assert.False(result.IgnoreProfiling);
      Assert.True(((CollectFlags)result.CollectFlags).HasFlag(CollectFlags.ProcessorEventsProvider));
      Assert.True(WaitFor(() => monitoring.Sessions.ContainsKey(result.SessionId)));
      Assert.Equal(4242, monitoring.Sessions[result.SessionId].Pid.Value);
      var finished = false;
      OnScheduler(scheduler, () => monitoring.SessionFinished.Advise(lifetime, id => finished |= id == result.SessionId));
      OnScheduler(scheduler, () => rider.ProcessEvent.Fire(new RiderProcessEvent(result.SessionId, RiderProcessEventKind.Terminated, 0)));
      Assert.True(WaitFor(() => finished));
      Assert.True(WaitFor(() => monitoring.Sessions[result.SessionId].IsFinished.Value));
      OnScheduler(scheduler, () => monitoring.DiscardSession.Fire(result.SessionId));
      Assert.True(WaitFor(() => !monitoring.Sessions.ContainsKey(result.SessionId)));

      // Turning the analysis off ends its scope; the IDE closing the connection ends the backend.
      OnScheduler(scheduler, () => solution.DpaEnabled.Value = false);
      Assert.True(WaitFor(() => !rider.DpaReady.Value));
      lifetimeDefinition.Terminate();
      Assert.True(backend.Wait(TimeSpan.FromSeconds(60)));
      Assert.Equal(0, backend.Result);
      Directory.Delete(folder, true);
    }
  }
}
