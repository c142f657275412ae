using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
  public class BackendStartTests : IDisposable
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

    private readonly string myFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly LifetimeDefinition myLifetime = Lifetime.Define();
    private readonly DpaProtocolSolution mySolution = new DpaProtocolSolution();
    private readonly MonitoringProtocolModel myMonitoring = new MonitoringProtocolModel();
    private IScheduler myScheduler;
    private DpaRiderModel myRider;
    private DpaProtocolRoot myRoot;
    private Task<int> myBackend;

    public void Dispose()
    {
      myLifetime.Terminate();
      myBackend?.Wait(TimeSpan.FromSeconds(60));
      if (Directory.Exists(myFolder)) Directory.Delete(myFolder, true);
    }

    /// <summary>Starts the backend by its Main and opens a solution with the analysis and the monitoring on.</summary>
    private void StartBackend(bool inThisProcess = true)
    {
      var lifetime = myLifetime.Lifetime;
      myScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
      var wire = new SocketWire.Server(lifetime, myScheduler, null, "IDE");
      var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Server), myScheduler, wire, lifetime);
      DpaProtocolRoot root = null;
      OnScheduler(myScheduler, () =>
      {
        var facade = new ReflectionSerializersFacade();
        root = facade.InitBind(new DpaProtocolRoot(), lifetime, protocol);
        myRider = facade.InitBind(new DpaRiderModel(), lifetime, protocol);
        myRoot = root;
      });
      var backendDll = typeof(JetBrains.DPA.Protocol.Backend.Program).Assembly.Location;
      myBackend = inThisProcess
        ? Task.Factory.StartNew(() => JetBrains.DPA.Protocol.Backend.Program.Main(new[] { wire.Port.ToString() }), TaskCreationOptions.LongRunning)
        : Task.Run(() =>
        {
          using var backend = Process.Start("dotnet", new[] { backendDll, wire.Port.ToString() });
          backend.WaitForExit();
          return backend.ExitCode;
        });
      Assert.True(WaitFor(() => wire.Connected.Value));

      var configuration = new BuildConfigurationInfo { Identity = new BuildConfigurationId("Debug"), Name = "Debug" };
      OnScheduler(myScheduler, () =>
      {
        root.MonitoringStatistics.Value = new MonitoringProtocolStatistics();
        root.DpaSolution.Value = mySolution;
        mySolution.GetMethodsWithDpaAttribute.Set((_, _) => RdTask.Successful(Array.Empty<string>()));
        mySolution.CollectorControllerMode.Value = CollectorControllerMode.EventPipe;
        mySolution.CounterProtocolSessionSettings.Value = new DPA.Monitoring.Counters.CounterProtocolSessionSettings(500, Array.Empty<string>(),
          new System.Collections.Generic.Dictionary<string, Guid>(), Array.Empty<string>(), 10, 10);
        mySolution.RefreshInterval.Value = 500;
        mySolution.DatabasePath.Value = FileSystemPath.Parse(myFolder).Combine("Analysis");
        mySolution.MonitoringDatabasePath.Value = FileSystemPath.Parse(myFolder).Combine("Monitoring");
        mySolution.ProcessingScopes[configuration] = new DpaProtocolProcessingScope();
        mySolution.DpaEnabled.Value = true;
        myRider.Monitoring.Value = myMonitoring;
        mySolution.StartMode.Value = ProtocolMonitoringStartMode.RunAndKeepMonitoring;
      });
      Assert.True(WaitFor(() => myRider.DpaReady.Value && myRider.MonitoringReady.Value));
    }

    /// <summary>The IDE starts a process: the backend answers its session, which the monitoring shows.</summary>
    private RiderProcessResult StartProcess(int pid)
    {
      var result = ((IRdCall<RiderProcessStart, RiderProcessResult>)myRider.ProcessStarting).Sync(
        new RiderProcessStart("Debug", "Debug", false, false, "/bin/app", pid, null, null, null, null));
      Assert.True(WaitFor(() => myMonitoring.Sessions.ContainsKey(result.SessionId)));
      return result;
    }

    [Fact]
    public void TheBackendFollowsTheSolutionAndGivesAStartedProcessAMonitoringSession()
    {
      StartBackend();
      var result = StartProcess(4242);
      Assert.False(result.IgnoreProfiling);
      Assert.True(((CollectFlags)result.CollectFlags).HasFlag(CollectFlags.ProcessorEventsProvider));
      Assert.Equal(4242, myMonitoring.Sessions[result.SessionId].Pid.Value);

      // The session lasts until the IDE discards it, its process ending first.
      var finished = false;
      OnScheduler(myScheduler, () => myMonitoring.SessionFinished.Advise(myLifetime.Lifetime, id => finished |= id == result.SessionId));
      OnScheduler(myScheduler, () => myRider.ProcessEvent.Fire(new RiderProcessEvent(result.SessionId, RiderProcessEventKind.Terminated, 0)));
      Assert.True(WaitFor(() => finished));
      Assert.True(WaitFor(() => myMonitoring.Sessions[result.SessionId].IsFinished.Value));
      OnScheduler(myScheduler, () => myMonitoring.DiscardSession.Fire(result.SessionId));
      Assert.True(WaitFor(() => !myMonitoring.Sessions.ContainsKey(result.SessionId)));

      // Turning the analysis off ends its scope; the IDE closing the connection ends the backend.
      OnScheduler(myScheduler, () => mySolution.DpaEnabled.Value = false);
      Assert.True(WaitFor(() => !myRider.DpaReady.Value));
      myLifetime.Terminate();
      Assert.True(myBackend.Wait(TimeSpan.FromSeconds(60)));
      Assert.Equal(0, myBackend.Result);
    }

    [Fact]
    public void ClosingTheSolutionEndsItsScopes()
    {
      StartBackend();
      OnScheduler(myScheduler, () => myRoot.DpaSolution.Value = null);
      Assert.True(WaitFor(() => !myRider.DpaReady.Value && !myRider.MonitoringReady.Value));
    }

    [Fact]
    public void OneStopOfAProcessEndsEachSessionStartedForIt()
    {
      StartBackend();
      var process = new DPA.Core.Processing.Impl.ProcessTree.ProcessStartInfo(4343, new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc), 0, "App");
      var start = new MelbetraSessionStart(new BuildConfigurationInfo { Identity = new BuildConfigurationId("Debug"), Name = "Debug" }, process);
      ((IRdCall<MelbetraSessionStart, JetBrains.Core.Unit>)mySolution.StartMelbeTraSession).Sync(start);
      ((IRdCall<MelbetraSessionStart, JetBrains.Core.Unit>)mySolution.StartMelbeTraSession).Sync(start);
      Assert.True(WaitFor(() => myMonitoring.Sessions.Count == 2));

      ((IRdCall<DPA.Core.Processing.Impl.ProcessTree.ProcessExitInfo, JetBrains.Core.Unit>)mySolution.StopMelbeTraSession)
        .Sync(new DPA.Core.Processing.Impl.ProcessTree.ProcessExitInfo(process.ProcessId, process.CreationTime));
      Assert.True(WaitFor(() => myMonitoring.Sessions.Values.All(session => session.IsFinished.Value)));
    }

    [Fact]
    public void TheIdeGetsTheCallStacksOfAMonitoredProcess()
    {
      // The backend attaches to the process with the runtime's own debugging library, which is
      // loaded into the backend: it runs as its own process, as the IDE starts it.
      StartBackend(inThisProcess: false);
      // A .NET process that waits: the backend itself, connected to an IDE that says nothing. It is
      // asked once it has connected, its runtime started: the runtime's debugging library reads a
      // starting runtime unguarded, and a read of one that is not yet up can crash the backend.
      var backendDll = typeof(JetBrains.DPA.Protocol.Backend.Program).Assembly.Location;
      var silentIde = new TcpListener(IPAddress.Loopback, 0);
      silentIde.Start();
      using var process = Process.Start(new ProcessStartInfo("dotnet", new[] { backendDll, ((IPEndPoint)silentIde.LocalEndpoint).Port.ToString() }) { RedirectStandardError = true });
      try
      {
        using var connection = silentIde.AcceptTcpClient();
        var result = StartProcess(process.Id);
        // The process is asked until its main thread waits in its dispatcher (it may still be starting).
        var collect = (IRdCall<long, string>)myMonitoring.CollectStackTraces;
        var stacks = string.Empty;
        Assert.True(WaitFor(() => (stacks = collect.Sync(result.SessionId, new RpcTimeouts(TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1))))
          .Contains("JetBrains.Threading.JetDispatcher.Run")));
        Assert.StartsWith("Thread ", stacks);
      }
      finally
      {
        process.Kill();
        silentIde.Stop();
      }
    }
  }
}
