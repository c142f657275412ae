/*
 * Turns the debugger's module-load requests into assemblies in the solution model and records them
 * in the session's module table. Process keeps only absolute locations of existing files. Register
 * then reuses the cookie of any path loaded before, through the shared DebuggerSessionsAssemblies,
 * and adds a reference only for new paths. New paths are added under the solution write lock and
 * inside one batch cookie on the assembly collection. For a debugger solution, the paths are also
 * added to the assembly explorer. Each resulting assembly is then handed to
 * DebuggerSessionModules.AddAssembly.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.Model2.Assemblies.Impl;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions
{
  internal class RegisterModuleRequestProcessor
  {
    private readonly long mySessionId;

    [NotNull]
    private readonly ISolution mySolution;
    [NotNull]
    private readonly ILogger myLogger;
    [NotNull]
    private readonly DebuggerSessionModules myDebuggerSessionModules;
    [NotNull]
    private readonly DebuggerSessionsAssemblies myDebuggerSessionsAssemblies;
    [NotNull]
    private readonly IAssemblyFactory myAssemblyFactory;

    public RegisterModuleRequestProcessor(long sessionId, [NotNull] ISolution solution, [NotNull] ILogger logger, [NotNull] DebuggerSessionModules debuggerSessionModules,
     [NotNull] DebuggerSessionsAssemblies debuggerSessionsAssemblies, [NotNull] IAssemblyFactory assemblyFactory)
    {
      mySessionId = sessionId;
      mySolution = solution;
      myLogger = logger;
      myDebuggerSessionModules = debuggerSessionModules;
      myDebuggerSessionsAssemblies = debuggerSessionsAssemblies;
      myAssemblyFactory = assemblyFactory;
    }
    
    public void Process(ICollection<RegisterModuleRequest> requests)
    {
      if (requests.IsEmpty())
        return;

      var assembliesToRegister = new List<FileSystemPath>();
      foreach (var request in requests)
      {
        var assemblyLocation = FileSystemPath.TryParse(request.Location);
        // A relative path or a missing file is logged and dropped, not reported to the caller.
        if (!assemblyLocation.IsAbsolute || !assemblyLocation.ExistsFile)
          myLogger.Verbose($"Assembly skipped because the location isn't absolute path or file doesn't exist (location {assemblyLocation})");
        else
          assembliesToRegister.Add(assemblyLocation);
      }
      
      // AddAssembly asserts the main thread, so Process must run there.
      foreach (var assembly in Register(assembliesToRegister))
          myDebuggerSessionModules.AddAssembly(assembly);
    }

    /// <summary>
    /// Returns the reused assemblies first, then the new ones, in input order within each group.
    /// </summary>
    private IEnumerable<IAssembly> Register(IEnumerable<FileSystemPath> assembliesToRegister)
    {
      List<IAssembly> assemblies = new List<IAssembly>();
      // The set removes duplicate paths, so a path that appears twice in one batch gets only one
      // reference and one cookie; adding it twice would throw in DebuggerSessionsAssemblies.Add.
      HashSet<FileSystemPath> assemblyPathsToRegister = new HashSet<FileSystemPath>();
      foreach (var assemblyPath in assembliesToRegister)
      {
        if (myDebuggerSessionsAssemblies.TryGetCookie(assemblyPath, out var cookie))
        {
          assemblies.Add(cookie.Assembly);
          continue;
        }
        assemblyPathsToRegister.Add(assemblyPath);
      }
      
      // When every path already has a cookie, the write lock is never taken.
      if (assemblyPathsToRegister.IsEmpty()) 
        return assemblies;
      
      using(mySolution.Locks.UsingWriteLock())
      {
        // Batching the additions lets the collection handle the whole group at once, not one
        // assembly at a time.
        using (mySolution.GetComponent<AssemblyCollection>().AddAssembliesInBatchCookie())
        {
          if(DebuggerSolutionUtil.IsDebuggerSolution(mySolution))
            mySolution.GetComponent<IAssemblyExplorerManager>().AddItemsByPath(assemblyPathsToRegister);
          foreach (var assemblyPath in assemblyPathsToRegister)
          {
            // The reference is tagged with the session id, but its cookie is stored under its path
            // and later reused by every session that asks for the same path.
            var assemblyCookie = myAssemblyFactory.AddRef(assemblyPath.ToAssemblyLocation(), $"Debugger session {mySessionId}", UniversalModuleReferenceContext.Instance);
            myDebuggerSessionsAssemblies.Add(assemblyPath, assemblyCookie);
            assemblies.Add(assemblyCookie.Assembly);
            myLogger.Verbose($"Assembly {assemblyCookie.Assembly.AssemblyName}:{assemblyPath} loaded in session {mySessionId}");
          }    
        }
      }

      return assemblies;
    }
  }
}
