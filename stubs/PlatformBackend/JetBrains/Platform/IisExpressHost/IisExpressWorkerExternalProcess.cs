// Stand-in for the vendor platform's IisExpressWorkerExternalProcess: starts the IIS Express worker
// (a Windows program that ships with the IDE and runs IIS Express with the application) and connects
// to it. The worker is not in this repository, and IIS Express runs on Windows only, so none starts
// here: the run fails with the reason.
using System;
using System.Threading.Tasks;
using JetBrains.Application.Processes;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Rider.Model;

namespace JetBrains.Platform.IisExpressHost
{
  public sealed class IisExpressWorkerExternalProcess
  {
    private readonly IisExpressWorkerConnectionContext myContext;

    public IisExpressWorkerExternalProcess(Lifetime lifetime, IShellLocks locks, IProcessStartInfoPatcher processStartInfoPatcher,
      JetProcessRuntimeRequest runtimeRequest, IisExpressWorkerConnectionContext context, ShellRdDispatcher dispatcher)
    {
      myContext = context;
    }

    /// <summary>The output of IIS Express itself.</summary>
    public ISignal<RdApplicationTextOutput> HostOutputReceived { get; } = new Signal<RdApplicationTextOutput>();

    public Task<IisExpressWorkerConnection> RunAsync() =>
      Task.FromException<IisExpressWorkerConnection>(new NotSupportedException($"The IIS Express worker {myContext.WorkerPath} ships with the IDE and is not here"));
  }
}
