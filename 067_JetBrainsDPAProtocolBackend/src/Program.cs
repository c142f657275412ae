using System;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.DPA.Protocol.Backend.ShellScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend
{
  /// <summary>
  /// The runtime-analysis backend, a process of its own that the IDE starts as
  /// "JetBrains.DPA.Protocol.Backend &lt;port&gt; [parentPid]": it connects to the IDE on the loopback
  /// port, binds the analysis' protocol root and the IDE's model of the backend, makes its shell
  /// scope on the main thread and starts its entry point, which follows the solution the IDE opens.
  /// It ends when the IDE closes the connection or its parent process exits: its scopes end, and it
  /// waits for them to have ended.
  /// </summary>
  public static class Program
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(Program));
    private static readonly TimeSpan ourConnectionTimeout = TimeSpan.FromMinutes(1);
    private static readonly TimeSpan ourShutdownTimeout = TimeSpan.FromSeconds(30);

    public static int Main(string[] args)
    {
      if (args.Length < 1 || !int.TryParse(args[0], out var port))
      {
        Console.Error.WriteLine("Usage: JetBrains.DPA.Protocol.Backend <port> [parentPid]");
        return 2;
      }

      var lifetimeDefinition = Lifetime.Define("DpaBackend");
      var lifetime = lifetimeDefinition.Lifetime;
      var dispatcher = JetDispatcher.CurrentDispatcher;
      var scheduler = dispatcher.AsTaskScheduler;
      var shutdown = Lifetime.Define(lifetime, "DpaBackendShutdown");
      if (args.Length > 1 && int.TryParse(args[1], out var parentPid))
        ProcessWatchdog.StartWatchdogForPid(parentPid, lifetime, null, () => dispatcher.BeginInvoke(shutdown.Terminate));

      var wire = new SocketWire.Client(lifetime, scheduler, port, "DpaBackend");
      var protocol = new JetBrains.Rd.Impl.Protocol("DpaBackend", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      var facade = new ReflectionSerializersFacade();
      DpaBackendShellScope shell = null;
      dispatcher.BeginInvoke(() =>
      {
        var root = facade.InitBind(new DpaProtocolRoot(), lifetime, protocol);
        var riderModel = facade.InitBind(new DpaRiderModel(), lifetime, protocol);
        shell = new DpaBackendShellScope(lifetime, root, riderModel, new ShellLocks());
        shell.Start();
        // The IDE closing the connection ends the backend.
        wire.Connected.Advise(lifetime, connected =>
        {
          if (!connected && IsConnectedOnce) shutdown.Terminate();
          IsConnectedOnce |= connected;
        });
      });
      shutdown.Lifetime.OnTermination(() => dispatcher.BeginInvokeShutdown());
      lifetime.CreateTerminatedAfter(ourConnectionTimeout).OnTermination(() =>
      {
        if (!IsConnectedOnce) dispatcher.BeginInvoke(shutdown.Terminate);
      });

      JetDispatcher.Run();

      // Ending the shell's lifetime ends the scopes; the backend exits once they have ended.
      var shutdownTasks = shell?.Builder.Build<BeforeShutdownTasks>();
      lifetimeDefinition.Terminate();
      var stopped = shutdownTasks?.WaitAll(ourShutdownTimeout) ?? true;
      ourLogger.Verbose($"Shut down, the scopes {(stopped ? "have ended" : "did not end in time")}");
      return IsConnectedOnce ? 0 : 1;
    }

    private static bool IsConnectedOnce { get; set; }
  }
}
