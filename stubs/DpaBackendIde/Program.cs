// Example that plays the IDE's part for the runtime-analysis backend (part 067), as the IDE starts
// it: it listens on a loopback port, starts the backend with that port and its own pid, opens a
// solution with the analysis (its database in the folder given) and the monitoring on, prints what
// the analysis keeps of the build configuration given, starts the program given (if any) as the
// IDE starts a process under the analysis, prints the session the backend answers and the
// monitoring shows, reports the program's end, turns both off and ends the backend.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DPA.Core.DataCollector;
using DPA.Core.Model;
using DPA.Monitoring.Counters;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;

internal static class Program
{
  private static readonly TimeSpan ourTimeout = TimeSpan.FromMinutes(1);

  public static int Main(string[] args)
  {
    if (args.Length < 2)
    {
      Console.Error.WriteLine("Usage: DpaBackendIde <database folder> <build configuration> [<program> [<argument>...]]");
      return 2;
    }
    var databaseFolder = FileSystemPath.Parse(Path.GetFullPath(args[0]));
    var configuration = new BuildConfigurationInfo { Identity = new BuildConfigurationId(args[1]), Name = args[1] };

    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    var facade = new ReflectionSerializersFacade();
    DpaProtocolRoot root = null;
    DpaRiderModel rider = null;
    OnScheduler(scheduler, () =>
    {
      root = facade.InitBind(new DpaProtocolRoot(), lifetime, protocol);
      rider = facade.InitBind(new DpaRiderModel(), lifetime, protocol);
    });

    var backendDll = typeof(JetBrains.DPA.Protocol.Backend.Program).Assembly.Location;
    using var backend = Process.Start("dotnet", new[] { backendDll, wire.Port.ToString(), Environment.ProcessId.ToString() });
    if (!WaitFor(() => wire.Connected.Value))
    {
      Console.Error.WriteLine("The backend did not connect");
      backend.Kill();
      return 1;
    }

    var solution = new DpaProtocolSolution();
    var processingScope = new DpaProtocolProcessingScope();
    OnScheduler(scheduler, () =>
    {
      root.MonitoringStatistics.Value = new MonitoringProtocolStatistics();
      root.DpaSolution.Value = solution;
      solution.GetMethodsWithDpaAttribute.Set((_, _) => RdTask.Successful(Array.Empty<string>()));
      solution.CollectorControllerMode.Value = CollectorControllerMode.EventPipe;
      solution.CounterProtocolSessionSettings.Value = new CounterProtocolSessionSettings(1000, new[] { "System.Runtime" },
        new System.Collections.Generic.Dictionary<string, Guid> { ["System.Runtime"] = Guid.Parse("49592c0f-5a05-516d-aa4b-a64e02026c89") },
        Array.Empty<string>(), 1000, 10);
      solution.RefreshInterval.Value = 1000;
      solution.DatabasePath.Value = databaseFolder.Combine("Analysis");
      solution.MonitoringDatabasePath.Value = databaseFolder.Combine("Monitoring");
      solution.ProcessingScopes[configuration] = processingScope;
      solution.Configuration.Value = configuration;
      solution.DpaEnabled.Value = true;
      rider.Monitoring.Value = new MonitoringProtocolModel();
      solution.StartMode.Value = ProtocolMonitoringStartMode.RunAndKeepMonitoring;
    });
    Console.WriteLine($"Analysis ready: {WaitFor(() => rider.DpaReady.Value)}, monitoring ready: {WaitFor(() => rider.MonitoringReady.Value)}");
    WaitFor(() => processingScope.ProcessingState.Maybe.HasValue);
    Console.WriteLine($"Build configuration {configuration.Name}: {processingScope.ProcessingState.Maybe.ValueOrDefault}, " +
                      $"{processingScope.ActualClosureAllocationIssues.Count + processingScope.ActualLohAllocationIssues.Count + processingScope.ActualTopSohAllocationIssues.Count} allocation issues, " +
                      $"{processingScope.SessionInfos.Count} sessions stored");

    if (args.Length > 2)
      RunProgram(scheduler, rider, configuration, args[2], args.Skip(3).ToArray());

    OnScheduler(scheduler, () =>
    {
      solution.DpaEnabled.Value = false;
      solution.StartMode.Value = ProtocolMonitoringStartMode.Manual;
    });
    Console.WriteLine($"Analysis off: {WaitFor(() => !rider.DpaReady.Value)}, monitoring off: {WaitFor(() => !rider.MonitoringReady.Value)}");

    lifetimeDefinition.Terminate();
    var exited = backend.WaitForExit((int)ourTimeout.TotalMilliseconds);
    if (!exited) backend.Kill();
    Console.WriteLine($"Backend exit code: {(exited ? backend.ExitCode.ToString() : "killed")}");
    return exited && backend.ExitCode == 0 ? 0 : 1;
  }

  /// <summary>Starts the program as the IDE does under the analysis: asks the backend first, reports its start and its end.</summary>
  private static void RunProgram(IScheduler scheduler, DpaRiderModel rider, BuildConfigurationInfo configuration, string program, string[] arguments)
  {
    using var process = Process.Start(program, arguments);
    var start = new RiderProcessStart(configuration.Identity.Uid, configuration.Name, false, false, program, process.Id, null, null, null, null);
    var result = ((IRdCall<RiderProcessStart, RiderProcessResult>)rider.ProcessStarting).Sync(start, new RpcTimeouts(ourTimeout, ourTimeout));
    Console.WriteLine($"Session {result.SessionId} of {Path.GetFileName(program)} ({process.Id}): collect {(CollectFlags)result.CollectFlags}, every {result.RefreshInterval} ms, profiling ignored: {result.IgnoreProfiling}");
    OnScheduler(scheduler, () => rider.ProcessEvent.Fire(new RiderProcessEvent(result.SessionId, RiderProcessEventKind.Started, process.Id)));
    var monitoring = rider.Monitoring.Value;
    if (WaitFor(() => monitoring.Sessions.ContainsKey(result.SessionId)))
    {
      var session = monitoring.Sessions[result.SessionId];
      Console.WriteLine($"Monitoring session {session.MediatorSessionId}: process {session.Pid.Maybe.ValueOrDefault}, under the debugger: {session.UnderDebug}");
    }
    var finished = false;
    OnScheduler(scheduler, () => monitoring.SessionFinished.Advise(Lifetime.Eternal, id => finished |= id == result.SessionId));
    process.WaitForExit();
    OnScheduler(scheduler, () => rider.ProcessEvent.Fire(new RiderProcessEvent(result.SessionId, RiderProcessEventKind.Terminated, process.ExitCode)));
    Console.WriteLine($"{Path.GetFileName(program)} exited with {process.ExitCode}; monitoring session finished: {WaitFor(() => finished)}");
  }

  private static void OnScheduler(IScheduler scheduler, Action action)
  {
    var done = new System.Threading.ManualResetEventSlim();
    Exception error = null;
    scheduler.Queue(() =>
    {
      try { action(); }
      catch (Exception e) { error = e; }
      finally { done.Set(); }
    });
    done.Wait();
    if (error != null) throw error;
  }

  private static bool WaitFor(Func<bool> condition)
  {
    var started = Stopwatch.StartNew();
    while (!condition())
    {
      if (started.Elapsed > ourTimeout) return false;
      System.Threading.Thread.Sleep(50);
    }
    return true;
  }
}
