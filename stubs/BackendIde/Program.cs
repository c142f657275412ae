// Example that plays the IDE's frontend for its backend (part 005): it listens on a loopback port,
// starts the backend's host program (the dll given on the command line) with that port and the
// solution folder, if one is given, waits for the backend to connect, prints the solutions it opens,
// asks it to shut down, and prints its exit code.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length is < 1 or > 2)
    {
      Console.Error.WriteLine("Usage: BackendIde <path to BackendHost.dll> [<solution folder>]");
      return 2;
    }

    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    var solutionOpened = new ManualResetEventSlim();
    solutionModel.Solutions.View(lifetime, (solutionLifetime, id, solution) => solution.DocumentsOperationModel.IsReady.WhenTrue(solutionLifetime, _ =>
    {
      Console.WriteLine($"The backend opened solution {id}; its documents are ready");
      solutionOpened.Set();
    }));

    Console.WriteLine($"Listening on port {wire.Port}");
    using var backend = Process.Start("dotnet", new[] { args[0], "/Port=" + wire.Port }.Concat(args.Skip(1)));
    if (!SpinWait.SpinUntil(() => shellModel.Connected.Value || backend.HasExited, TimeSpan.FromMinutes(1)) || !shellModel.Connected.Value)
    {
      Console.Error.WriteLine("The backend did not connect");
      if (!backend.HasExited) backend.Kill();
      return 1;
    }
    Console.WriteLine("The backend connected");
    if (args.Length > 1 && !solutionOpened.Wait(TimeSpan.FromMinutes(1))) Console.Error.WriteLine("The backend did not open the solution");
    Console.WriteLine("Asking the backend to shut down");
    scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
    if (!backend.WaitForExit(60_000))
    {
      Console.Error.WriteLine("The backend did not shut down");
      backend.Kill();
      return 1;
    }
    Console.WriteLine($"The backend exited with code {backend.ExitCode}");
    return backend.ExitCode;
  }
}
