// Stand-in for the vendor platform's ProtocolExternalProcess: listens on a loopback port, starts a
// program with that port (prepared for its runtime, with its environment), binds the model when the
// program connects and hands back the connection. The process lives as long as the lifetime given;
// when that ends the program is asked to shut down (or killed), and when the program ends first the
// connection's lifetime ends and its exit code is signalled.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Application.Processes;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Util;

namespace JetBrains.Platform.RdFramework.ExternalProcess
{
  public abstract class ProtocolExternalProcess<TModel, TConnection> where TConnection : ProtocolConnection<TModel>
  {
    private readonly Lifetime myLifetime;
    private readonly IProcessStartInfoPatcher myProcessInfoPatcher;
    private readonly JetProcessRuntimeRequest myRequest;
    private readonly ILogger myLogger;

    protected ProtocolExternalProcess(Lifetime lifetime, ILogger logger, IShellLocks locks, IProcessStartInfoPatcher processInfoPatcher,
      JetProcessRuntimeRequest request, IInteractionContext interactionContext)
    {
      myLifetime = lifetime;
      myLogger = logger;
      Locks = locks;
      myProcessInfoPatcher = processInfoPatcher;
      myRequest = request;
    }

    protected IShellLocks Locks { get; }
    protected abstract string Name { get; }

    protected virtual IScheduler StartScheduler(Lifetime processLifetime) => SingleThreadScheduler.RunOnSeparateThread(processLifetime, Name);

    protected virtual IProtocol CreateProtocol(Lifetime processLifetime)
    {
      var scheduler = StartScheduler(processLifetime);
      var wire = new SocketWire.Server(processLifetime, scheduler, null, $"{Name} Process");
      return new Protocol(Name, new Serializers(), new Identities(IdKind.Server), scheduler, wire, processLifetime);
    }

    protected abstract TModel CreateModel(Lifetime lifetime, IProtocol protocol);

    protected abstract TConnection CreateConnection(Lifetime lifetime, TModel model, IProtocol protocol, StartupOutputWriter outputWriter,
      int processId, Signal<int> processUnexpectedExited);

    protected abstract ProcessStartInfo GetProcessStartInfo(Lifetime lifetime, int port);

    protected virtual IDictionary<string, string> GetAdditionalProcessEnvVars() => new Dictionary<string, string>();

    protected virtual void ProcessOutput(string outputLine, bool isStdErr) { }

    /// <summary>Asks the program to end; false when it was not asked and is to be killed.</summary>
    protected abstract bool Shutdown(TModel model);

    /// <summary>Starts the process and waits until it connects; the connection, or why it did not connect.</summary>
    public TConnection Run() => RunAsync().GetAwaiter().GetResult();

    public Task<TConnection> RunAsync()
    {
      var result = new TaskCompletionSource<TConnection>(TaskCreationOptions.RunContinuationsAsynchronously);
      var processDefinition = myLifetime.CreateNested();
      try
      {
        var lifetime = processDefinition.Lifetime;
        var protocol = CreateProtocol(lifetime);
        var wire = (SocketWire.Server) protocol.Wire;
        var model = default(TModel);
        protocol.Scheduler.InvokeOrQueue(() => model = CreateModel(lifetime, protocol));

        var startInfo = JetProcessStartInfo.CopyFrom(GetProcessStartInfo(lifetime, wire.Port));
        foreach (var variable in GetAdditionalProcessEnvVars()) startInfo.Environment[variable.Key] = variable.Value;
        var processStartInfo = myProcessInfoPatcher.Patch(startInfo, myRequest).GetPatchedInfoOrThrow().ToProcessStartInfo();
        processStartInfo.RedirectStandardOutput = processStartInfo.RedirectStandardError = true;
        processStartInfo.UseShellExecute = false;

        var output = new StartupOutputWriter();
        var process = new Process { StartInfo = processStartInfo, EnableRaisingEvents = true };
        process.OutputDataReceived += (_, e) => { if (e.Data == null) return; output.WriteLine(e.Data); ProcessOutput(e.Data, false); };
        process.ErrorDataReceived += (_, e) => { if (e.Data == null) return; output.WriteLine(e.Data); ProcessOutput(e.Data, true); };
        var unexpectedExit = new Signal<int>();
        process.Exited += (_, _) =>
        {
          if (!lifetime.IsAlive) return;
          var exitCode = process.ExitCode;
          myLogger.Warn($"{Name} process exited with code {exitCode}");
          result.TrySetException(new ProtocolConnectionException($"{Name} process exited with code {exitCode} before it connected: {output.GetContent()}", output));
          unexpectedExit.Fire(exitCode);
          processDefinition.Terminate();
        };
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        lifetime.OnTermination(() =>
        {
          if (model == null || !Shutdown(model) || !process.WaitForExit(5000))
            try { process.Kill(true); } catch (InvalidOperationException) { }
          result.TrySetCanceled();
        });

        wire.Connected.WhenTrue(lifetime, _ =>
          protocol.Scheduler.Queue(() => result.TrySetResult(CreateConnection(lifetime, model, protocol, output, process.Id, unexpectedExit))));
      }
      catch (Exception e)
      {
        processDefinition.Terminate();
        result.TrySetException(e);
      }
      return result.Task;
    }
  }
}
