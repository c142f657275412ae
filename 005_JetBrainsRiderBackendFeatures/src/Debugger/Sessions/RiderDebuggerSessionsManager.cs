/*
 * Solution component that tracks live debugger sessions and answers assembly and pdb lookups
 * across them. Sessions sit in an immutable dictionary, and each registration swaps in a new one.
 * Readers take a snapshot of the current dictionary and query the sessions in enumeration order,
 * returning the first result found. The constructor creates one DebuggerSessionsAssemblies, shared
 * by all sessions, whose cookies live as long as the solution. It also installs GetPdbFiles as the
 * user symbols provider. A session is added when registered and removed when its lifetime
 * terminates.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Progress;
using JetBrains.Debugger.Host;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Rider.Backend.Features.Debugger.Sessions;
using JetBrains.Rider.Model.DebuggerHostToWorker;
using JetBrains.MelbeTra.ExternalSources.Pdb;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb.Cache;
using JetBrains.Util;
using JetBrains.ProjectModel.model2.Assemblies.Interfaces;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions
{
  [SolutionComponent]
  public class RiderDebuggerSessionsManager : IDebuggerFeatureHost
  {
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    private readonly PdbCache myPdbCache;
    private readonly PdbExternalSourcesProvider myPdbsProvider;
    private readonly UITaskExecutor myUITaskExecutor;
    private readonly ChangeManager myChangeManager;
    private readonly IAssemblyFactory myAssemblyFactory;
    private readonly DebuggerSessionsAssemblies myDebuggerSessionsAssemblies;

    /// <summary>
    /// Volatile so that readers on any thread see the latest dictionary without locking; the
    /// dictionary itself is never mutated, only replaced.
    /// </summary>
    private volatile ImmutableDictionary<long, ActiveDebuggerSession> myActiveSessions = ImmutableDictionary<long, ActiveDebuggerSession>.Empty;

    public RiderDebuggerSessionsManager(Lifetime lifetime, ILogger logger, ISolution solution, PdbCache pdbCache,
      PdbExternalSourcesProvider pdbsProvider, UITaskExecutor uiTaskExecutor, ChangeManager changeManager, 
      RiderDebuggerUserSymbolsProvider riderDebuggerUserSymbolsProvider, IAssemblyFactory assemblyFactory)
    {
      myLogger = logger;
      mySolution = solution;
      myPdbCache = pdbCache;
      myPdbsProvider = pdbsProvider;
      myUITaskExecutor = uiTaskExecutor;
      myChangeManager = changeManager;
      myAssemblyFactory = assemblyFactory;
      myDebuggerSessionsAssemblies = new DebuggerSessionsAssemblies(lifetime, solution.Locks, logger);
      // Symbol requests from the provider reach GetPdbFiles until the component lifetime ends.
      riderDebuggerUserSymbolsProvider.SetSymbolsProvider(GetPdbFiles, lifetime);
    }

    [CanBeNull]
    public FileSystemPath TryGetAssemblyLocation([NotNull] AssemblyNameInfo assemblyNameInfo)
    {
      foreach (var debuggerSession in myActiveSessions.Values)
      {
        var fileSystemPath = debuggerSession.GetPathByAssemblyName(assemblyNameInfo);
        if (fileSystemPath != null)
          return fileSystemPath;
      }

      return null;
    }

    [CanBeNull]
    public FileSystemPath TryGetAssemblyLocation([NotNull] string assemblyName)
    {
      foreach (var debuggerSession in myActiveSessions.Values)
      {
        var fileSystemPath = debuggerSession.GetPathByAssemblyName(assemblyName);
        if (fileSystemPath != null)
          return fileSystemPath;
      }

      return null;
    }
    
    [CanBeNull]
    public IAssembly GetAssemblyForModule(long sessionId, Guid mvid)
    {
      // Asserted here, before the session lookup, so a call from another thread fails even when
      // the session id is unknown.
      mySolution.Locks.AssertMainThread();
      if (!myActiveSessions.TryGetValue(sessionId, out var session))
        return null;
      return session.GetAssemblyForModule(mvid);
    }

    private ICollection<FileSystemPath> GetPdbFiles(IAssemblyLocation assemblyLocation)
    {
      // Read once into a local so that the emptiness check and the loop see the same dictionary,
      // even if a session is added or removed meanwhile.
      var sessions = myActiveSessions;
      if (sessions.IsEmpty) return Array.Empty<FileSystemPath>();
      foreach (var debuggerSession in sessions.Values)
      {
        var pdbs = debuggerSession.GetPdbs(assemblyLocation);
        if (!pdbs.IsEmpty())
          return pdbs;
      }

      // Reached when no session has symbols for the location, in which case an empty list is
      // returned.
      return EmptyList<FileSystemPath>.Instance;
    }

    public void RegisterDebuggerSession(Lifetime debuggerSessionLifetime, long sessionId, DebuggerWorkerToHostModel model)
    {
      var debuggerSession = CreateSession(sessionId, debuggerSessionLifetime, model);
      // The session is added only if its lifetime is still alive, and it is removed when that
      // lifetime terminates; a session created for an already ended lifetime is never added.
      debuggerSessionLifetime.TryBracket(
        () => myActiveSessions = myActiveSessions.Add(sessionId, debuggerSession),
        () => myActiveSessions = myActiveSessions.Remove(sessionId));
    }

    private ActiveDebuggerSession CreateSession(long sessionId, Lifetime sessionLifetime, DebuggerWorkerToHostModel model)
    {
      return new ActiveDebuggerSession(sessionLifetime, sessionId, mySolution, myLogger, myPdbCache, myPdbsProvider, myUITaskExecutor,
        myDebuggerSessionsAssemblies, myChangeManager, myAssemblyFactory, model);
    }
  }
}
