// Example that plays the IDE's frontend for its backend (part 005): it listens on a loopback port,
// starts the backend's host program (the dll given on the command line) with that port, waits for
// the backend to connect, asks it to shut down, and prints its exit code.
using System;
using System.Diagnostics;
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
    if (args.Length != 1)
    {
      Console.Error.WriteLine("Usage: BackendIde <path to BackendHost.dll>");
      return 2;
    }

    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);

    Console.WriteLine($"Listening on port {wire.Port}");
    using var backend = Process.Start("dotnet", new[] { args[0], "/Port=" + wire.Port });
    if (!SpinWait.SpinUntil(() => shellModel.Connected.Value || backend.HasExited, TimeSpan.FromMinutes(1)) || !shellModel.Connected.Value)
    {
      Console.Error.WriteLine("The backend did not connect");
      if (!backend.HasExited) backend.Kill();
      return 1;
    }
    Console.WriteLine("The backend connected; asking it to shut down");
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
