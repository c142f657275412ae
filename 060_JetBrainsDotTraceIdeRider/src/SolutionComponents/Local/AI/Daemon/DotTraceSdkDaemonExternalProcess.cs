/*
 * Starts the dotTrace SDK daemon as a child process and talks to it through an Rd protocol. The
 * overrides supply the executable path and arguments, a socket server protocol, the model bound
 * with the daemon's serializers, and the connection that wraps them. Daemon output is copied into
 * this process's log, and shutdown is requested by firing a signal on the model.
 */
using System;
using System.Diagnostics;
using JetBrains.Application.Processes;
using JetBrains.Application.Threading;
using JetBrains.AvaloniaExternal.Backend;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.ExternalProcess;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.dotTrace.SdkDaemon;
using JetBrains.dotTrace.SdkDaemon.Protocol;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI.Daemon;

/// <summary>
/// External dotTrace SDK daemon process.
/// </summary>
public sealed class DotTraceSdkDaemonExternalProcess : ProtocolExternalProcess<DotTraceSdkDaemonModel, DotTraceSdkDaemonConnection>
{
  /// <summary>
  /// The daemon assembly name serves as the process name, the executable file name and the log
  /// folder name; a null name throws while the type initializes.
  /// </summary>
  private static readonly string ourDaemonAssemblyName =
    typeof(SdkDaemonAssemblyAnchor).Assembly.GetName().Name ??
    throw new InvalidOperationException("Could not determine assembly name for SdkDaemonAssemblyAnchor.");

  private readonly FileSystemPath myDaemonExePath;
  private readonly ReflectionSerializersFacade myReflectionSerializers;
  private readonly ILogger myParentLogger;

  public FileSystemPath LogFilePath { get; }

  /// <summary>
  /// On Windows the daemon runs on .NET Framework and elsewhere on .NET Core, and both get an
  /// environment built for the daemon assembly.
  /// </summary>
  public DotTraceSdkDaemonExternalProcess(Lifetime lifetime, IShellLocks locks, IProcessStartInfoPatcher processInfoPatcher, IExternalProcessEnvironmentMutator envMutator)
    : base(lifetime, Logger.GetLogger<DotTraceSdkDaemonExternalProcess>(), locks,
      new WinArm64ProcessInfoPatcher(processInfoPatcher),
      PlatformUtil.IsRunningUnderWindows
        ? JetProcessRuntimeRequest.CreateFramework(false, false, JetProcessRuntimePlatformRequest.PlatformDefault, envMutator.Build(ourDaemonAssemblyName), false)
        : JetProcessRuntimeRequest.CreateCore(envMutator.Build(ourDaemonAssemblyName), false, true),
      InteractionContext.SolutionContext)
  {
    var assemblyDirectory = typeof(SdkDaemonAssemblyAnchor).Assembly.GetPath().Directory;
    // On Windows the executable sits in a subfolder named after the current runtime id; elsewhere
    // it sits beside the assembly.
    myDaemonExePath = (PlatformUtil.IsRunningUnderWindows ? assemblyDirectory.Combine(JetRuntimeId.ProcessRuntimeId.ToString()) : assemblyDirectory)
      .Combine(ourDaemonAssemblyName + ".exe");

    myReflectionSerializers = new ReflectionSerializersFacade();
    // The daemon's serializers are registered here, before the protocol and model that use them
    // are created.
    DotTraceSdkDaemonProtocolSerializers.RegisterSerializers(myReflectionSerializers.Serializers);

    myParentLogger = Logger.GetLogger<DotTraceSdkDaemonExternalProcess>();
    // Each instance gets its own log file, stamped with UTC time down to milliseconds.
    LogFilePath = Logger.LogFolderPath.Combine(ourDaemonAssemblyName).Combine($"{ourDaemonAssemblyName}.{DateTime.UtcNow:yyyy-MM-dd--HH-mm-ss-fff}.log");
  }

  protected override string Name => ourDaemonAssemblyName;

  protected override IProtocol CreateProtocol(Lifetime processLifetime)
  {
    var clientScheduler = StartScheduler(processLifetime);
    var socket = new SocketWire.Server(processLifetime, clientScheduler, null, $"{Name} Process");
    // This side acts as the socket server and uses server-kind ids, so the ids it allocates stay
    // apart from those of the client.
    return new Protocol(Name, myReflectionSerializers.Serializers, new SequentialIdentities(IdKind.Server), clientScheduler, socket, processLifetime);
  }

  protected override DotTraceSdkDaemonModel CreateModel(Lifetime lifetime, IProtocol protocol)
  {
    return myReflectionSerializers.InitBind(new DotTraceSdkDaemonModel(), lifetime, protocol);
  }

  protected override DotTraceSdkDaemonConnection CreateConnection(Lifetime lifetime, DotTraceSdkDaemonModel model, IProtocol protocol, StartupOutputWriter outputWriter, int processId, Signal<int> processUnexpectedExited)
  {
    return new DotTraceSdkDaemonConnection(lifetime, model, protocol, outputWriter, processId, processUnexpectedExited);
  }

  protected override ProcessStartInfo GetProcessStartInfo(Lifetime lifetime, int port)
  {
    var parentPid = Process.GetCurrentProcess().Id;
    // The daemon gets this process's id and an idle limit of 300 seconds; the log path argument is
    // quoted so that spaces in the path survive.
    var arguments = $"--port={port} --parent-pid={parentPid} --idle-seconds=300";
    if (!LogFilePath.IsEmpty)
      arguments += $" \"--log-path={LogFilePath.FullPath}\"";

    return new ProcessStartInfo
    {
      FileName = myDaemonExePath.FullPath,
      Arguments = arguments
    };
  }

  protected override void ProcessOutput(string outputLine, bool isStdErr)
  {
    // Empty lines are dropped instead of being logged.
    if (string.IsNullOrEmpty(outputLine))
      return;

    if (isStdErr)
      myParentLogger.Warn($"[DotTraceSdkDaemon stderr] {outputLine}");
    else
      myParentLogger.Verbose($"[DotTraceSdkDaemon stdout] {outputLine}");
  }

  protected override bool Shutdown(DotTraceSdkDaemonModel model)
  {
    // A model that has no protocol cannot be reached, so false is returned.
    if (model.TryGetProto() is not { } protocol)
      return false;

    // The signal is fired through the protocol's own scheduler, not on the calling thread.
    protocol.Scheduler.Queue(() => { model.RequestShutdown.Fire(JetBrains.Core.Unit.Instance); });
    return true;
  }
}
