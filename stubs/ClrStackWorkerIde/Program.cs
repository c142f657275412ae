// Example that plays the IDE's part for the stack-dump worker (part 052), as the IDE starts it:
// it listens on a loopback port, starts the worker with that port and its own pid (and a log
// folder in CLR_STACK_WORKER_LOG_DIR, unless one is set already), asks it for the managed stacks
// of the process whose pid is given on the command line, prints the threads with their frames,
// and ends the worker with Close.
using System;
using System.Diagnostics;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.ClrStackWorker;
using JetBrains.Util.Logging;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length != 1 || !int.TryParse(args[0], out var pid))
    {
      Console.Error.WriteLine("Usage: ClrStackWorkerIde <pid of a .NET process>");
      return 1;
    }

    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    var model = new ClrStackWorkerModel(lifetime, protocol);

    var start = new ProcessStartInfo("dotnet", new[]
    {
      typeof(ClrStackWorkerModel).Assembly.Location, "--port", wire.Port.ToString(), "--parentPid", Environment.ProcessId.ToString()
    });
    if (Environment.GetEnvironmentVariable("CLR_STACK_WORKER_LOG_DIR") == null)
      start.Environment["CLR_STACK_WORKER_LOG_DIR"] = (Logger.LogFolderPath / "ClrStackWorker").FullPath;
    using var worker = Process.Start(start)!;
    var started = Stopwatch.StartNew();
    while (!model.Connected.Value && !worker.HasExited && started.Elapsed < TimeSpan.FromMinutes(1)) System.Threading.Thread.Sleep(50);
    if (!model.Connected.Value)
    {
      Console.Error.WriteLine("The worker did not connect");
      if (!worker.HasExited) worker.Kill();
      return 1;
    }

    var collect = (IRdCall<CollectStackTracesArgs, CollectStackTracesResult>)model.CollectStackTraces;
    var result = collect.Sync(new CollectStackTracesArgs(pid, false, null, false), new RpcTimeouts(TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(1)));
    if (result.ErrorMessage != null)
      Console.WriteLine("Error: " + result.ErrorMessage);
    Console.WriteLine($"Well known threads: {result.NumberOrWellKnownThreads}, threads without frames: {result.NumberOfThreadsWithoutFrames}, threads with damaged frame pointers: {result.NumberOfThreadsWithDamagedFramePointers}");
    foreach (var thread in result.Threads)
    {
      Console.WriteLine($"Thread #{thread.Id}:");
      foreach (var frame in thread.Frames) Console.WriteLine("\tat " + frame);
    }

    ((ISignal<Unit>)model.Close).Fire(Unit.Instance);
    if (!worker.WaitForExit(60_000)) worker.Kill();
    Console.WriteLine($"The worker exited with code {(worker.HasExited ? worker.ExitCode.ToString() : "none: killed")}");
    return 0;
  }
}
