/*
 * Tracks, for one debugger session, which modules the debugger worker has loaded and which symbol
 * files belong to them, and answers the worker's requests for a module's PDB path. Protocol
 * callbacks only enqueue register-module and symbols add/remove requests and fire a grouping
 * event. The queue is drained on the main thread, either when that event fires after its 100 ms
 * grouping delay or right before a lookup that needs current data. Drained requests are split by
 * kind and handed to two processors that update a shared DebuggerSessionModules store, which
 * project-model assembly changes also keep in sync.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Progress;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.ExternalSources.Pdb;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb.Cache;
using JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.DebuggerHostToWorker;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions
{
  internal class ActiveDebuggerSession
  {
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly PdbExternalSourcesProvider myPdbsProvider;
    [NotNull] private readonly UITaskExecutor myUITaskExecutor;
    [NotNull] private readonly DebuggerSessionModules myModules;
    [NotNull] private readonly RegisterModuleRequestProcessor myRegisterModuleRequestProcessor;
    [NotNull] private readonly ModuleSymbolsRequestsProcessor myModuleSymbolsRequestsProcessor;

    /// <summary>
    /// Written from protocol callbacks and drained only on the main thread by
    /// ProcessPendingRequests.
    /// </summary>
    private readonly ConcurrentQueue<IDebuggerSessionRequest> myRequests = new ConcurrentQueue<IDebuggerSessionRequest>();
    private readonly Lifetime mySessionLifetime;

    /// <summary>
    /// Every subscription made here is bound to sessionLifetime, so ending that lifetime stops both
    /// protocol and project-change notifications for this session.
    /// </summary>
    public ActiveDebuggerSession([NotNull] Lifetime sessionLifetime,
      long sessionId,
      [NotNull] ISolution solution,
      [NotNull] ILogger logger,
      [NotNull] PdbCache pdbCache,
      [NotNull] PdbExternalSourcesProvider pdbsProvider,
      [NotNull] UITaskExecutor uiTaskExecutor,
      [NotNull] DebuggerSessionsAssemblies debuggerSessionsAssemblies,
      [NotNull] ChangeManager changeManager,
      [NotNull] IAssemblyFactory assemblyFactory,
      [NotNull] DebuggerWorkerToHostModel model)
    {
      mySessionLifetime = sessionLifetime;
      mySolution = solution;
      myPdbsProvider = pdbsProvider;
      myUITaskExecutor = uiTaskExecutor;

      myModules = new DebuggerSessionModules(solution.Locks);
      // Both processors work on the same myModules instance, so module registrations and symbol
      // changes land in one store.
      myRegisterModuleRequestProcessor =
        new RegisterModuleRequestProcessor(sessionId, solution, logger, myModules, debuggerSessionsAssemblies, assemblyFactory);
      myModuleSymbolsRequestsProcessor = new ModuleSymbolsRequestsProcessor(myModules, pdbCache);

      SubscribeToProtocolEvents(sessionLifetime, solution, model);
      changeManager.Changed2.Advise(sessionLifetime, ChangeHandler);
    }

    /// <summary>
    /// Reads the store without draining the queue, so the result may not yet reflect requests still
    /// waiting there.
    /// </summary>
    [CanBeNull]
    [ThreadSafe]
    public FileSystemPath GetPathByAssemblyName([NotNull] AssemblyNameInfo assemblyNameInfo) => 
      myModules.GetPathByAssemblyName(assemblyNameInfo);
    
    [CanBeNull]
    [ThreadSafe]
    public FileSystemPath GetPathByAssemblyName([NotNull] string assemblyName) => 
      myModules.GetPathByAssemblyName(assemblyName);

    [NotNull]
    [ThreadSafe]
    public ICollection<FileSystemPath> GetPdbs([NotNull] IAssemblyLocation assemblyLocation) =>
      myModules.GetPdbs(assemblyLocation);
    
    /// <summary>
    /// Main thread only; it drains the queue first so that a module announced by a recent event is
    /// already registered when it is looked up.
    /// </summary>
    [CanBeNull]
    public IAssembly GetAssemblyForModule(Guid mvid)
    {
      mySolution.Locks.AssertMainThread();
      ProcessPendingRequests();
      return myModules.GetAssemblyForModule(mvid);
    }

    private void ChangeHandler([NotNull] ChangeEventArgs changeEventArgs)
    {
      mySolution.Locks.AssertMainThread();

      changeEventArgs.ChangeMap.GetChange<ProjectModelChange>(mySolution)
        ?.Accept(new ChangedAssembliesVisitor(
          fileChange =>
          {
            // When a change is both a removal and an addition, the old assembly's entry is removed
            // before the new one is added, so the new pairing is the one that remains.
            if (fileChange.IsRemoved)
              myModules.RemoveAssemblyFile(fileChange.OldAssembly, fileChange.AssemblyFile);

            if (fileChange.IsAdded)
              myModules.AddAssemblyFile(fileChange.AssemblyFile.Assembly, fileChange.AssemblyFile);
          }));
    }

    private void SubscribeToProtocolEvents([NotNull] Lifetime sessionLifetime, [NotNull] ISolution solution,
      [NotNull] DebuggerWorkerToHostModel model)
    {
      // Coalesces bursts of FireIncoming calls into a single guarded ProcessPendingRequests run on
      // the main thread, so many module loads are handled as one batch instead of one per event.
      var pendingSymbolsProcessorEvent = solution.Locks.GroupingEvents.CreateEvent(sessionLifetime,
        "RiderActiveDebuggerSessionEvent", 100.Milliseconds(), Rgc.Guarded, ProcessPendingRequests);

      // The item lifetime is ignored, so only a module's arrival enqueues a request; nothing is
      // queued when it leaves the collection.
      model.Modules.View(sessionLifetime, (_, _, info) =>
      {
        myRequests.Enqueue(new RegisterModuleRequest(info.Mvid, info.Location));
        pendingSymbolsProcessorEvent.FireIncoming();
      });

      model.Symbols.View(sessionLifetime, (symbolsLifetime, _, symbols) =>
      {
        // Enqueues an Add now and a matching Remove when symbolsLifetime ends, whether because the
        // entry left the collection or because the session ended.
        symbolsLifetime.TryBracket(() =>
          {
            myRequests.Enqueue(new ModuleSymbolsRequest(symbols.Mvid, symbols.SymbolsLocation, AddRemove.Add));
            pendingSymbolsProcessorEvent.FireIncoming();
          },
          () =>
          {
            myRequests.Enqueue(new ModuleSymbolsRequest(symbols.Mvid, symbols.SymbolsLocation, AddRemove.Remove));
            pendingSymbolsProcessorEvent.FireIncoming();
          });
      });

      // The worker's call is answered by a task that runs the lookup on the main thread under the
      // session lifetime.
      model.LoadSymbolsForModule.SetAsync((_, arg) => LoadSymbolsForModuleAsync(arg));
    }

    private Task<LoadSymbolsResult?> LoadSymbolsForModuleAsync(LoadSymbolsArg arg)
    {
      return mySolution.Locks.Tasks.StartNew(mySessionLifetime, Scheduling.MainGuard,
        () => LoadSymbolsForModule(arg.Mvid));
    }

    private LoadSymbolsResult? LoadSymbolsForModule(Guid mvid)
    {
      mySolution.Locks.AssertMainThread();
      // When we request symbols to the module, they may be not up-to-date (we are waiting, because we don't want to slowdown session start due to huge pdbs with lack of interest)
      // User may do a step over or step into to go to the module, 
      // but this events will not be processed (in debugger main thread, which is blocked waiting for an answer to his request)
      // After that we will pend requests for already processed events,
      // therefore, there is a need to process pending request before processing the request itself.
      ProcessPendingRequests();

      var assembly = myModules.GetAssemblyForModule(mvid);
      // A module whose mvid was never registered, or that has no assembly, gives AssemblyNotFound
      // before any PDB lookup is tried.
      if (assembly == null)
        return new LoadSymbolsFailure(LoadSymbolsFailureReason.AssemblyNotFound);

      var pdbInformationForAssembly =
        myPdbsProvider.GetPdbInformationForAssembly(assembly, myUITaskExecutor.FreeThreaded);
      // A PDB path that the provider reports but that is not an existing file still counts as
      // PdbNotFound.
      if (pdbInformationForAssembly == null || !pdbInformationForAssembly.PdbPath.IsValidAndExistFile())
        return new LoadSymbolsFailure(LoadSymbolsFailureReason.PdbNotFound);

      return new LoadSymbolsSuccess(pdbInformationForAssembly.PdbPath.FullPath);
    }

    /// <summary>
    /// Each drain is one batch: all register requests are processed before all symbols requests,
    /// whatever their order in the queue, and each group keeps its queue order.
    /// </summary>
    private void ProcessPendingRequests()
    {
      mySolution.Locks.AssertMainThread();

      var registerModuleRequests = new List<RegisterModuleRequest>();
      var moduleSymbolsRequests = new List<ModuleSymbolsRequest>();
      while (myRequests.TryDequeue(out var request))
      {
        // A request of any other type is dequeued and dropped.
        if (request is RegisterModuleRequest registerModuleRequest)
          registerModuleRequests.Add(registerModuleRequest);
        else if (request is ModuleSymbolsRequest moduleSymbolsRequest)
          moduleSymbolsRequests.Add(moduleSymbolsRequest);
      }

      myRegisterModuleRequestProcessor.Process(registerModuleRequests);
      myModuleSymbolsRequestsProcessor.Process(moduleSymbolsRequests);
    }

    /// <summary>
    /// Forwards each assembly file delta met during the recursive walk of a project-model change to
    /// the callback; other deltas are ignored.
    /// </summary>
    private class ChangedAssembliesVisitor : RecursiveProjectModelChangeDeltaVisitor
    {
      private readonly Action<AssemblyFileChange> myFileChange;

      public ChangedAssembliesVisitor(Action<AssemblyFileChange> fileChange)
      {
        myFileChange = fileChange;
      }

      public override void VisitAssemblyFileDelta(AssemblyFileChange change) => myFileChange(change);
    }
  }
}
