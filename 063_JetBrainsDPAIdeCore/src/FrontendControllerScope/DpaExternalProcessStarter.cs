using System;
using System.Diagnostics;
using System.IO;
using JetBrains.Application.Processes;
using JetBrains.AvaloniaExternal.Backend;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Core.FrontendControllerScope
{
  /// <summary>
  /// Starts the analysis' backend process as the IDE does: it listens on a loopback port, starts the
  /// backend (beside this assembly, on the IDE's runtime) with that port and the IDE's process id,
  /// and waits for it to connect. The process ends with the lifetime.
  /// </summary>
  public class DpaExternalProcessStarter
  {
    private const string BackendAssemblyName = "JetBrains.DPA.Protocol.Backend";
    private static readonly TimeSpan ourConnectionTimeout = TimeSpan.FromMinutes(1);
    private static readonly ILogger ourLogger = Logger.GetLogger<DpaExternalProcessStarter>();
    private readonly ExternalProcessKind myKind;
    private readonly IProcessStartInfoPatcher myPatcher;

    public DpaExternalProcessStarter(ExternalProcessKind kind, IProcessStartInfoPatcher patcher)
    {
      myKind = kind;
      myPatcher = patcher;
    }

    public (IProtocol Protocol, IScheduler Scheduler, Process Process) Start(Lifetime lifetime)
    {
      // The connection ends first when the lifetime ends: the backend ends once it has lost it, and
      // only then is waited for.
      var connection = Lifetime.Define(lifetime, "DpaBackendConnection");
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(connection.Lifetime, "DpaBackendProtocol");
      var wire = new SocketWire.Server(connection.Lifetime, scheduler, null, "DpaBackend " + myKind);
      var protocol = new JetBrains.Rd.Impl.Protocol("DpaBackend", new Serializers(), new Identities(IdKind.Server), scheduler, wire, connection.Lifetime);
      var backend = Path.Combine(Path.GetDirectoryName(typeof(DpaExternalProcessStarter).Assembly.Location)!, BackendAssemblyName + ".dll");
      var startInfo = myPatcher.Patch(new ProcessStartInfo("dotnet") { UseShellExecute = false, ArgumentList = { backend, wire.Port.ToString(), Environment.ProcessId.ToString() } });
      var process = Process.Start(startInfo) ?? throw new InvalidOperationException($"{BackendAssemblyName} did not start");
      ourLogger.Info($"{BackendAssemblyName} started, pid {process.Id}, port {wire.Port}");
      lifetime.OnTermination(() =>
      {
        connection.Terminate();
        if (!process.WaitForExit(30_000)) process.Kill();
        process.Dispose();
      });
      var connected = new System.Threading.ManualResetEventSlim();
      wire.Connected.Advise(lifetime, isConnected => { if (isConnected) connected.Set(); });
      if (!connected.Wait(ourConnectionTimeout))
        throw new TimeoutException($"{BackendAssemblyName} did not connect in {ourConnectionTimeout}");
      return (protocol, scheduler, process);
    }
  }
}
