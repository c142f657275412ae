/*
 * Answers the dotTrace AI model's calls by binding one handler per call when the component is
 * built. A session is opened from a snapshot path and stored in myOpenedSessions with a lifetime
 * definition and a task that yields a DotTraceAiUser. Closing a session removes that entry and
 * terminates its lifetime. Every query handler goes through WithAiSession, which waits for the
 * session's task and then runs one AI user operation. myRunningSessions, locked on itself, allows
 * at most one operation per session at a time, while different sessions can run concurrently.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Shell.RemoteHandlerProvider;
using JetBrains.DotTrace.Sdk;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Util;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public partial class RiderDotTraceAiHost
  {
    private long myNextId = 0;
    private readonly Lifetime myLifetime;
    private readonly FqnNavigator myFqnNavigator;
    private readonly Sdk.DotTrace myDotTrace;
    private readonly IShellLocks myThreading;
    [NotNull] private readonly IRemoteHandlerProvider myHandlerProvider;

    /// <summary>
    /// Maps each open session to its lifetime and pending AI user. It is concurrent, so open, close
    /// and lookups can run from any thread without taking a shared lock.
    /// </summary>
    private readonly ConcurrentDictionary<SdkSession, AiUserTask> myOpenedSessions =
      new ConcurrentDictionary<SdkSession, AiUserTask>();


    /// <summary>
    /// Holds the sessions that have an operation in flight. It is a plain set, so every access is
    /// made under a lock on the set itself.
    /// </summary>
    private readonly HashSet<SdkSession> myRunningSessions = new HashSet<SdkSession>();


    public RiderDotTraceAiHost(
      Lifetime lifetime,
      [NotNull] FqnNavigator fqnNavigator,
      [NotNull] SolutionModel solutionModel,
      [NotNull] Sdk.DotTrace dotTrace,
      [NotNull] IShellLocks shellLocks,
      [NotNull] IRemoteHandlerProvider handlerProvider
    )
    {
      // solutionModel is checked but not stored; it is used only to reach the current solution's
      // AI model.
      if (solutionModel == null) throw new ArgumentNullException(nameof(solutionModel));
      myLifetime = lifetime;
      myFqnNavigator = fqnNavigator ?? throw new ArgumentNullException(nameof(fqnNavigator));
      myDotTrace = dotTrace ?? throw new ArgumentNullException(nameof(dotTrace));
      myThreading = shellLocks ?? throw new ArgumentNullException(nameof(shellLocks));
      myHandlerProvider = handlerProvider ?? throw new ArgumentNullException(nameof(handlerProvider));
      DotTraceAiModel solutionComponent = solutionModel.GetCurrentSolution().GetDotTraceAiModel();
      // OpenSession and CloseSession are bound with Set and return their results directly; the
      // other handlers are bound with SetAsync and return tasks.
      solutionComponent.OpenSession.Set(OpenSession);
      solutionComponent.CloseSession.Set(CloseSession);
      solutionComponent.GetInitialCallTree.SetAsync(GetInitialCallTree);
      solutionComponent.ExpandTreeNode.SetAsync(ExpandTreeNode);
      solutionComponent.GetHotspots.SetAsync(GetHotspots);
      solutionComponent.SetFilter.SetAsync(SetFilter);
      solutionComponent.GetSourceCode.SetAsync(GetSourceCode);
      solutionComponent.GetSourceCodeByFqn.SetAsync(GetSourceCodeByFqn);
      solutionComponent.GetGraphNodes.SetAsync(GetGraphNodes);
      solutionComponent.GetGraphCallers.SetAsync(GetGraphCallers);
      solutionComponent.GetGraphCallees.SetAsync(GetGraphCallees);
      solutionComponent.SetGraphNodeMark.SetAsync(SetGraphNodeMark);
    }

    private SdkSession OpenSession(Lifetime _, OpenSnapshotAiArgs args)
    {
      // The call lifetime is ignored, and the session returned here is the id the caller passes to
      // every later handler.
      FileSystemPath fileSystemPath = FileSystemPath.Parse(args.Path);
      return CreateAiSession(fileSystemPath);
    }

    private bool CloseSession(Lifetime _, SdkSession session)
    {
      // TryRemove succeeds only once per session, so a second close, or a close of an unknown id,
      // returns false and terminates nothing.
      if (myOpenedSessions.TryRemove(session, out AiUserTask res))
      {
        res.LifetimeDefinition.Terminate();
        return true;
      }

      return false;
    }

    private Task<string> GetInitialCallTree(Lifetime _, SdkSession id)
    {
      // This handler and the ones below ignore the call lifetime. Because WithAiSession is async,
      // an unknown or busy session gives a faulted task rather than a synchronous throw.
      return this.WithAiSession(id, aiUserTask => aiUserTask.GetInitialCallTree());
    }

    private Task<string> ExpandTreeNode(Lifetime _, ExpandTreeNodeParams @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.GetSubTree(@params.NodeId));
    }

    private Task<string[]> GetHotspots(Lifetime _, GetHotspotsParams @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.GetHotspots(@params.NodeId));
    }

    private Task<string> GetSourceCode(Lifetime _, GetSourceCodeParams @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.GetSourceCode(@params.NodeId));
    }

    private Task<string> GetSourceCodeByFqn(Lifetime _, GetSourceCodeByFqnParams @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.GetSourceCodeByFqn(@params.Fqn));
    }

    private Task<string> GetGraphNodes(Lifetime _, GraphNodesRequest @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.GetGraphNodes(@params.SortBy, @params.Count));
    }

    private Task<string> GetGraphCallers(Lifetime _, GetGraphCallersParams @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.GetCallers(@params.Fqn));
    }

    private Task<string> GetGraphCallees(Lifetime _, GetGraphCalleesParams @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.GetCallees(@params.Fqn));
    }

    private Task<string> SetGraphNodeMark(Lifetime _, SetMarkRequest @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.SetGraphNodeMark(@params.Fqn, @params.Mark));
    }

    private async Task<DotTraceAiUser> CreateAiUserTask(Lifetime lt, FileSystemPath snapshotPath)
    {
      var directory = snapshotPath.Directory;
      // Writes the log beside the snapshot, named from the snapshot name and the local time:
      // app.dtp gives app-MM-dd--HH-mm-ss.ai.log in the same directory.
      var fileName = $"{snapshotPath.NameWithoutExtension}-{DateTime.Now:MM-dd--HH-mm-ss}.ai.log";
      var pathToLogs = directory / fileName;
      var reporter = new FileActivityReport(pathToLogs);

      // Whatever handle the provider returns is paired with the path, and both are handed to the
      // AI user.
      var remoteHandle = await myHandlerProvider.TryGetRemoteHandle(snapshotPath);
      var pathWithHandle = new FilePathWithHandle(snapshotPath, remoteHandle);

      DotTraceAiUser aiUserTask = new DotTraceAiUser(
        lt,
        myDotTrace,
        pathWithHandle,
        myFqnNavigator,
        myThreading,
        reporter,
        ProfilerAiHost.IsLegitToSendToAi
      );
      return aiUserTask;
    }

    private AiUserTask GetAiSession(SdkSession session)
    {
      if (myOpenedSessions.TryGetValue(session, out var state))
      {
        return state;
      }

      // Thrown for an id that was never opened or has already been closed; inside WithAiSession
      // this faults the returned task.
      throw new ArgumentException($"Session not found {session}", nameof(session));
    }

    // Running the same session in parallel is not supported.
    // But running different sessions concurrently is fine.
    private async Task<T> WithAiSession<T>(SdkSession session, Func<DotTraceAiUser, Task<T>> action)
    {
      lock (myRunningSessions)
      {
        // The session is claimed before any await, so a second call for the same session fails at
        // once instead of queuing behind the first.
        if (!myRunningSessions.Add(session))
        {
          throw new InvalidOperationException(
            $"The session {session} is already running another task. " +
            "Running parallel tasks within the same session is not supported."
          );
        }
      }

      try
      {
        // Waits until the AI user has been created, so an operation sent right after opening
        // simply waits. If creation failed, the failure is rethrown here.
        var aiUserTask = await GetAiSession(session).Task;
        return await action(aiUserTask);
      }
      finally
      {
        // Runs in finally, so a failed lookup or action still frees the session for the next call.
        lock (myRunningSessions)
        {
          myRunningSessions.Remove(session);
        }
      }
    }


    /// <summary>
    /// Pairs a session's lifetime definition with the task that builds its AI user, so closing can
    /// terminate the lifetime even before that task completes.
    /// </summary>
    private sealed class AiUserTask
    {
      public readonly LifetimeDefinition LifetimeDefinition;
      public readonly Task<DotTraceAiUser> Task;

      public AiUserTask(LifetimeDefinition lifetimeDefinition, Task<DotTraceAiUser> task)
      {
        LifetimeDefinition = lifetimeDefinition;
        Task = task;
      }
    }
  }
}
