// Example that plays the IDE's part for the SDK daemon program (part 062), as the IDE's
// DotTraceSdkDaemonExternalProcess starts it: it listens on a loopback port, starts the daemon
// with that port, its own pid as the parent, the idle timeout and a log file, sends each of the
// five snapshot calls for the snapshot file and confirmation stamp given on its command line,
// prints the answers, asks the daemon to shut down and prints its exit code.
// Arguments: <snapshot file> [<confirmation stamp>]
using System;
using System.Diagnostics;
using System.IO;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.Core;
using JetBrains.dotTrace.SdkDaemon;
using JetBrains.dotTrace.SdkDaemon.Protocol;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;

internal static class Program
{
  public static int Main(string[] args)
  {
    var snapshot = args.Length > 0 ? args[0] : "snapshot.dtt";
    var stamp = args.Length > 1 ? args[1] : "";
    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var serializers = new ReflectionSerializersFacade();
    DotTraceSdkDaemonProtocolSerializers.RegisterSerializers(serializers.Serializers);
    var wire = new SocketWire.Server(lifetime, scheduler, null, "JetBrains.dotTrace.SdkDaemon Process");
    var protocol = new Protocol("IDE", serializers.Serializers, new SequentialIdentities(IdKind.Server), scheduler, wire, lifetime);
    var model = serializers.InitBind(new DotTraceSdkDaemonModel(), lifetime, protocol);

    var daemonDll = typeof(SdkDaemonAssemblyAnchor).Assembly.Location;
    var logFile = Path.Combine(Path.GetTempPath(), "JetLogs", "JetBrains.dotTrace.SdkDaemon", $"JetBrains.dotTrace.SdkDaemon.{DateTime.UtcNow:yyyy-MM-dd--HH-mm-ss-fff}.log");
    using var daemon = Process.Start("dotnet", new[] { daemonDll, $"--port={wire.Port}", $"--parent-pid={Environment.ProcessId}", "--idle-seconds=300", $"--log-path={logFile}" });
    var started = Stopwatch.StartNew();
    while (!model.Connected.Value && !daemon.HasExited && started.Elapsed < TimeSpan.FromMinutes(1)) System.Threading.Thread.Sleep(50);
    if (!model.Connected.Value)
    {
      Console.Error.WriteLine("The daemon did not connect");
      if (!daemon.HasExited) daemon.Kill();
      return 1;
    }

    var filters = new DotTraceSdkFilterParams(null, null, null, null, null, null, null, null, null, null, null, null, null, null);
    var handle = InterProcessHandle.Invalid;
    Print("getSnapshotInfo", model.GetSnapshotInfo, new SnapshotCallArgs<DotTraceSdkInfoArgs>(new DotTraceSdkInfoArgs(snapshot, stamp, "text", filters), handle));
    Print("getSnapshotFilters", model.GetSnapshotFilters, new SnapshotCallArgs<DotTraceSdkFiltersArgs>(new DotTraceSdkFiltersArgs(snapshot, stamp, "text", filters), handle));
    Print("getCallTree", model.GetCallTree, new SnapshotCallArgs<DotTraceSdkTreeArgs>(new DotTraceSdkTreeArgs(snapshot, stamp, null, null, null, null, null, "text", filters), handle));
    Print("getTimeline", model.GetTimeline, new SnapshotCallArgs<DotTraceSdkTimelineArgs>(new DotTraceSdkTimelineArgs(snapshot, stamp, null, null, null, null, "text", filters), handle));
    Print("getTimelineEvents", model.GetTimelineEvents, new SnapshotCallArgs<DotTraceSdkEventsArgs>(new DotTraceSdkEventsArgs(snapshot, stamp, null, null, "text", filters), handle));

    scheduler.Queue(() => model.RequestShutdown.Fire(Unit.Instance));
    if (!daemon.WaitForExit(30000)) daemon.Kill();
    daemon.WaitForExit();
    Console.WriteLine($"The daemon exited with code {daemon.ExitCode}; its log: {logFile}");
    return 0;
  }

  private static void Print<T>(string call, IRdCall<T, DotTraceSdkResult> endpoint, T request)
  {
    var result = endpoint.Sync(request, new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60)));
    Console.WriteLine($"{call}: success={result.Success} output='{result.Output}' error='{result.Error}'");
  }
}
