/*
 * Tracks the assemblies that debugged processes load in each debugger session and adds their files
 * to the solution's assembly model. RegisterDebuggerSession creates a name-to-path map for the
 * session and subscribes to the worker's module list. Each module notification is queued, and a
 * grouping event with a 100 ms interval drains the queue in one batch in RegisterLoadedAssemblies
 * on the main thread. That method records each valid, existing absolute file in the session map
 * and adds files not yet loaded through the assembly factory, keeping the returned cookies by
 * path. The TryGetAssemblyLocation overloads search all live session maps, while the cookies are
 * disposed only when the component's lifetime ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Debugger.Host;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.Rider.Model.DebuggerHostToWorker;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel.model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [SolutionComponent]
  public class RiderDebuggedProcessInfoManager : IDebuggerFeatureHost
  {
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly IAssemblyFactory myAssemblyFactory;
    
    /// <summary>
    /// Assembly references keyed by file path and shared by all sessions; entries are not removed
    /// when a session ends, so a path loaded by one session is skipped by later ones.
    /// </summary>
    [NotNull] private readonly Dictionary<FileSystemPath, IAssemblyCookie> myLoadedAssemblyCookies =
      new Dictionary<FileSystemPath, IAssemblyCookie>();
    /// <summary>
    /// Maps each session id to its parsed-name-to-location map; every access locks on this
    /// dictionary itself.
    /// </summary>
    [NotNull]
    private readonly Dictionary<long, Dictionary<AssemblyNameInfo, FileSystemPath>> myActiveSessionAssemblies = 
      new Dictionary<long, Dictionary<AssemblyNameInfo, FileSystemPath>>();

    
    public RiderDebuggedProcessInfoManager(Lifetime lifetime,
      ILogger logger,
      ISolution solution,
      IAssemblyFactory assemblyFactory)
    {
      myLogger = logger;
      mySolution = solution;
      myAssemblyFactory = assemblyFactory;

      // Disposing the cookies changes the project model, so it is done under the solution write
      // lock.
      lifetime.OnTermination(() =>
      {
        using (mySolution.Locks.UsingWriteLock())
        {
          foreach (var cookie in myLoadedAssemblyCookies.Values)
          {
            cookie.Dispose();
            myLogger.Verbose("Assembly {0} from debugger removed", cookie.Assembly.Location);
          }
        }
      });
    }

    /// <summary>
    /// Returns the first match across sessions; if two sessions map the same name to different
    /// files, the result depends on dictionary enumeration order.
    /// </summary>
    [CanBeNull]
    public FileSystemPath TryGetAssemblyLocation([NotNull] AssemblyNameInfo assemblyNameInfo)
    {
      lock (myActiveSessionAssemblies)
      {
        foreach (var assemblies in myActiveSessionAssemblies.Values)
        {
          var location = assemblies.GetValueSafe(assemblyNameInfo);
          if (location != null) return location;
        }

        return null;
      }
    }

    /// <summary>
    /// Compares only the simple name with string.Equals, which is ordinal and case-sensitive, so
    /// "Foo" matches Foo 1.0 and Foo 2.0 alike and returns whichever is met first.
    /// </summary>
    [CanBeNull]
    public FileSystemPath TryGetAssemblyLocation([NotNull] string assemblyName)
    {
      lock (myActiveSessionAssemblies)
      {
        foreach (var assemblies in myActiveSessionAssemblies.Values)
        {
          foreach (var (key, value) in assemblies)
          {
            if (key.Name.Equals(assemblyName))
              return value;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// A session id may be registered only once while active, because Dictionary.Add throws on a
    /// duplicate key.
    /// </summary>
    public void RegisterDebuggerSession(Lifetime debuggerSessionLifetime, long sessionId, DebuggerWorkerToHostModel model)
    {
      var queue = new ConcurrentQueue<ModuleInfo>();
      // Bursts of module notifications are coalesced so one handler run processes them with a
      // single write lock and batch cookie.
      var groupingEvent = mySolution.Locks.GroupingEvents.CreateEvent(
        debuggerSessionLifetime, "RiderDebuggedProcessInfoManagerEvent", TimeSpan.FromMilliseconds(100),
        Rgc.Guarded,
        () => RegisterLoadedAssemblies(sessionId, queue));

      lock (myActiveSessionAssemblies)
      {
        myActiveSessionAssemblies.Add(sessionId, new Dictionary<AssemblyNameInfo, FileSystemPath>());
      }

      // Only the name map is dropped here; assemblies already added to the project model stay
      // loaded.
      debuggerSessionLifetime.OnTermination(() =>
      {
        lock (myActiveSessionAssemblies)
        {
          myActiveSessionAssemblies.Remove(sessionId);
        }
      });

      model.Modules.View(debuggerSessionLifetime, (lifetime, assemblyName, info) =>
      {
        queue.Enqueue(info);
        groupingEvent.FireIncoming();
      });
    }

    private void RegisterLoadedAssemblies(long sessionId, ConcurrentQueue<ModuleInfo> queue)
    {
      // myLoadedAssemblyCookies is read and written here without a lock, which relies on this
      // handler running on the main thread.
      mySolution.Locks.AssertMainThread();
      var paths = new List<FileSystemPath>();
      while (queue.TryDequeue(out var info))
      {
        var assemblyNameInfo = AssemblyNameInfo.TryParse(info.AssemblyName);
        if (assemblyNameInfo == null)
        {
          myLogger.Warn("Got invalid assembly name: {0}", info.AssemblyName);
          continue;
        }

        // Relative or nonexistent locations, such as "bin/Foo.dll", are logged and skipped.
        var location = FileSystemPath.TryParse(info.Location);
        if (!location.IsAbsolute || !location.ExistsFile)
        {
          myLogger.Verbose("Assembly {0} skipped because the location isn't absolute path or file doesn't exist (location {1})", assemblyNameInfo, info.Location);
          continue;
        }

        lock (myActiveSessionAssemblies)
        {
          // The session may have ended after its modules were queued; then the name is not
          // recorded, but the file can still be added below.
          var sessionAssemblies = myActiveSessionAssemblies.GetValueSafe(sessionId);
          if (sessionAssemblies != null)
            sessionAssemblies[assemblyNameInfo] = location;
        }

        // Every session records the name for lookup, but a file is added to the project model only
        // by the first session that loads it.
        if (myLoadedAssemblyCookies.ContainsKey(location))
        {
          myLogger.Verbose("Assembly {0} skipped because the location already loaded into Project Model (location {1})", assemblyNameInfo,
            info.Location);

          continue;
        }

        myLogger.Verbose("Assembly {0}:{1} loaded in session {2}", assemblyNameInfo, location, sessionId);
        paths.Add(location);
      }

      if (paths.IsEmpty())
        return;

      using (mySolution.Locks.UsingWriteLock())
      {
        // All additions in this batch are grouped into one assembly collection update.
        using (mySolution.GetComponent<JetBrains.ProjectModel.Model2.Assemblies.Impl.AssemblyCollection>().AddAssembliesInBatchCookie())
        {
          // In a debugger solution, the files are also passed to the assembly explorer manager.
          if (mySolution.IsDebuggerSolution())
          {
            mySolution.GetComponent<IAssemblyExplorerManager>().AddItemsByPath(paths);
          }

          foreach (var path in paths)
          {
            // The cookie holds the reference, labelled with the session, for example "Debugger
            // session 7"; disposing it on termination releases the reference.
            var cookie =
              myAssemblyFactory.AddRef(path.ToAssemblyLocation(), $"Debugger session {sessionId}",
                UniversalModuleReferenceContext.Instance);
            myLogger.Verbose("Assembly {0} from debugger (session {1}) added", path, sessionId);

            myLoadedAssemblyCookies.Add(path, cookie);
          }
        }
      }
    }
  }
}
