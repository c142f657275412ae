/*
 * Registers handlers on the solution's AI MCP protocol model once the solution has loaded: they
 * list projects, list one project's dependencies, start a build, report the state and diagnostics
 * of the latest build, and move a type to another namespace. The build handlers share the latest
 * request, its id and a task for its diagnostics through captured locals guarded by one lock.
 * BuildStart writes these values and BuildState reads them. When a request's state gains the
 * Completed flag, its events are turned into a snapshot on the solution lock queue. BuildState
 * then waits a bounded time for that snapshot through GetBuildProblemsAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.BuildEvents;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Impl;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Refactorings.Move.MoveToNamespace;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Mcp;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class McpToolsetHost : IStartupActivity
{
  /// <summary>
  /// This value is compared against the upper-cased kind names that ToRdBuildProblem produces, and
  /// it also tags the failure entry that BuildState adds itself.
  /// </summary>
  private const string ErrorKind = "ERROR";
  /// <summary>
  /// This is the longest time one BuildState call waits for a completed build's diagnostics before
  /// it returns a timeout warning and asks the caller to poll again.
  /// </summary>
  private static readonly TimeSpan ourBuildProblemsWaitTimeout = TimeSpan.FromSeconds(15);
  private static readonly ILogger ourLogger = Logger.GetLogger<McpToolsetHost>();
  /// <summary>
  /// This shared snapshot is returned when no build has been started, and also when the diagnostics
  /// task was cancelled because the request's lifetime ended.
  /// </summary>
  private static readonly BuildProblemsSnapshot ourNoSessionSnapshot =
    new([], "Build diagnostics are no longer available: the build session has been closed.");

  /// <summary>
  /// A null Warning means every event was read, and BuildState counts only that case as a complete
  /// report.
  /// </summary>
  private sealed record BuildProblemsSnapshot(List<RdBuildProblem> Problems, string? Warning);

  public McpToolsetHost(ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles,
    ISolutionBuilder solutionBuilder)
  {
    // The handlers are not registered in the constructor itself; they are bound by a load task
    // that runs after the solution has loaded.
    solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(
      new SolutionLoadTask(GetType(), SolutionLoadTaskKinds.AfterSolutionLoaded, () =>
      {
        var protocol = RiderProjectModelExtensions.GetCurrentSolution(solutionModel).GetAIMcpModel();

        protocol.GetProjectModules.SetAsync((lifetime, _) => psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
        {
          // Each project becomes one entry holding its name and the string form of its kind, and
          // the result is always flagged as successful.
          var modules = solution.GetAllProjects()
            .Select(project => new RdModuleInfo(project.Name, project.Kind.ToString()))
            .ToList();
          return new RdProjectModulesResult(modules, true);
        }));

        protocol.GetProjectDependencies.SetAsync((lifetime, parameters) => psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
        {
          // A set is used so that a name reached through several target frameworks is listed once;
          // package ids and project names share it, so equal strings collapse into one entry.
          var dependencies = new HashSet<string>();
          var project = solution.GetProjectByName(parameters.ModuleName);
          // An unknown module name gives a failed result with a message instead of throwing.
          if (project == null)
            return new RdProjectDependenciesResult([], false, "Project not found: " + parameters.ModuleName);

          GetProjectDependencies(project, dependencies);
          var result = dependencies.Select(name => new RdProjectDependencyInfo(name)).ToList();
          return new RdProjectDependenciesResult(result, true);
        }));

        // These captured values belong to the most recent request only, and the lock keeps the id,
        // the request and the diagnostics task consistent as a group.
        var buildLock = new object();
        Guid? lastSessionId = null;
        SolutionBuilderRequest? lastRequest = null;
        Task<BuildProblemsSnapshot>? lastProblemsTask = null;

        protocol.BuildStart.SetAsync(async (callLifetime, parameters) =>
        {
          // The rest of the handler runs as a continuation after yielding, not synchronously
          // inside the call that invoked it.
          await Task.Yield();

          if (!solutionBuilder.IsReady.Value)
            return new RdBuildStartResult(null, false, "Solution builder is not ready");

          var running = solutionBuilder.RunningRequest.Value;
          // A previous request only blocks a new build while its state still lacks the Completed
          // flag.
          if (running != null && !running.State.Value.HasFlag(BuildRunState.Completed))
            return new RdBuildStartResult(null, false, "Another build is already running");

          var target = parameters.Rebuild ? BuildSessionTarget.Rebuild : BuildSessionTarget.Build;
          IReadOnlyCollection<IProject> projectsToBuild;

          // When files are given, only the projects that own them are built; otherwise an empty
          // project collection is passed to CreateBuildRequest.
          if (parameters.FilesToRebuild is { Count: > 0 })
          {
            var projects = new HashSet<IProject>();
            // The read-lock work may be queued, so the completion source carries its result back,
            // and an exception set on it is rethrown by the await below.
            var resolveTcs = callLifetime.CreateTaskCompletionSource<bool>();
            solution.Locks.ExecuteOrQueueReadLockEx(callLifetime, "McpToolset.BuildStart.ResolveProjects", () =>
            {
              try
              {
                var solutionDir = solution.SolutionDirectory;
                foreach (var filePath in parameters.FilesToRebuild)
                {
                  var parsed = VirtualFileSystemPath.TryParse(filePath, InteractionContext.SolutionContext,
                    FileSystemPathInternStrategy.INTERN);
                  // A path that fails to parse or is relative is combined with the solution
                  // directory, so "src/A.cs" becomes that file under the solution folder.
                  var filePathAbs = parsed.IsEmpty || !parsed.IsAbsolute
                    ? solutionDir.Combine(filePath)
                    : parsed;

                  // The first project found for a project file at that location is taken. Files
                  // that belong to no project are skipped silently, and the set removes duplicate
                  // projects.
                  var project = solution.FindProjectItemsByLocation(filePathAbs)
                    .OfType<IProjectFile>()
                    .Select(pf => pf.GetProject())
                    .FirstOrDefault(p => p != null);
                  if (project != null)
                    projects.Add(project);
                }

                resolveTcs.TrySetResult(true);
              }
              catch (Exception ex)
              {
                resolveTcs.TrySetException(ex);
              }
            });
            await resolveTcs.Task;

            // The call fails only if no file resolved; when at least one project is found, any
            // unresolved files are ignored.
            if (projects.Count == 0)
              return new RdBuildStartResult(null, false, "No projects found for the specified files");

            projectsToBuild = projects;
          }
          else
          {
            projectsToBuild = EmptyArray<IProject>.Instance;
          }

          var requestTcs = callLifetime.CreateTaskCompletionSource<SolutionBuilderRequest>();
          solution.Locks.ExecuteOrQueueReadLockEx(callLifetime, "McpToolset.BuildStart.CreateRequest", () =>
          {
            try
            {
              requestTcs.TrySetResult(solutionBuilder.CreateBuildRequest(target, projectsToBuild,
                SolutionBuilderRequestSilentMode.Silent));
            }
            catch (Exception ex)
            {
              requestTcs.TrySetException(ex);
            }
          });
          var request = await requestTcs.Task;

          // Diagnostics are collected once the build has completed.
          var problemsTcs =
            new TaskCompletionSource<BuildProblemsSnapshot>(TaskCreationOptions.RunContinuationsAsynchronously);
          // If the request's lifetime ends before diagnostics are collected, the task is
          // cancelled, and GetBuildProblemsAsync maps that to ourNoSessionSnapshot.
          request.Lifetime.TryOnTermination(() => problemsTcs.TrySetCanceled());

          // The new session replaces the previous one before execution starts, so after this point
          // an older session id no longer matches in BuildState.
          lock (buildLock)
          {
            lastSessionId = request.RequestId;
            lastRequest = request;
            lastProblemsTask = problemsTcs.Task;
          }

          // Collection is queued under the request's lifetime once Completed appears; if the task
          // was already cancelled, TrySetResult does nothing.
          request.State.When(request.Lifetime, buildState => buildState.HasFlag(BuildRunState.Completed), _ =>
          {
            solution.Locks.Queue(request.Lifetime, "McpToolset.BuildStart.CollectProblems", () =>
            {
              problemsTcs.TrySetResult(CollectBuildProblems(solution, request));
            });
          });

          var executeTcs = callLifetime.CreateTaskCompletionSource<bool>();
          solution.Locks.ExecuteOrQueueReadLockEx(callLifetime, "McpToolset.BuildStart.Execute", () =>
          {
            try
            {
              solutionBuilder.ExecuteBuildRequest(request);
              executeTcs.TrySetResult(true);
            }
            catch (Exception ex)
            {
              executeTcs.TrySetException(ex);
            }
          });
          await executeTcs.Task;

          // The id is the Guid's string form, and BuildState compares it ignoring case.
          return new RdBuildStartResult(request.RequestId.ToString(), true);
        });

        protocol.BuildState.SetAsync(async (callLifetime, parameters) =>
        {
          // Diagnostics are resolved below, after the build finishes.
          await Task.Yield();

          Guid? sessionId;
          SolutionBuilderRequest? request;
          Task<BuildProblemsSnapshot>? problemsTask;
          // All three values are copied under the lock so that the rest of the handler sees a
          // single session.
          lock (buildLock)
          {
            sessionId = lastSessionId;
            request = lastRequest;
            problemsTask = lastProblemsTask;
          }

          // A null SessionId means the latest session; otherwise the strings must be equal
          // ignoring case, so an upper-case form of the id still matches.
          var sessionMatches = parameters.SessionId == null || sessionId.HasValue &&
            string.Equals(sessionId.Value.ToString(), parameters.SessionId, StringComparison.OrdinalIgnoreCase);
          if (request is null || !sessionMatches)
          {
            // With no session, or an id that does not match, the result has no id and no problems
            // but is still flagged true.
            return new RdBuildStateResult(null, default, null, [], true);
          }

          var buildState = request.State.Value;
          var completed = buildState.HasFlag(BuildRunState.Completed);
          var cancelled = request.HasCancelled.Value;

          var problemsList = new List<RdBuildProblem>();
          string? problemsWarning = null;
          var complete = false;

          // Diagnostics are awaited only after completion, so a build still in progress returns at
          // once with an empty list.
          if (completed)
          {
            var snapshot = await GetBuildProblemsAsync(problemsTask);
            problemsWarning = snapshot.Warning;
            complete = snapshot.Warning == null;
            problemsList.AddRange(snapshot.Problems);
          }

          // Cancellation counts only once the Completed flag is set; a cancelled request that has
          // not completed is reported as InProgress.
          var state = completed ? cancelled ? RdBuildState.Cancelled : RdBuildState.Completed : RdBuildState.InProgress;

          bool? success = null;
          if (completed)
          {
            var editorProblems = request.HasErrors.Value;
            var succeeded = request.Succeeded.Value;
            // For example, a request with Succeeded true but one ERROR problem is reported as
            // failed; success also requires HasErrors to be false.
            success = succeeded && !editorProblems && problemsList.All(p => p.Kind != ErrorKind);

            // Only diagnose a failure when every problem was delivered.
            if (!cancelled && success == false && problemsList.Count == 0 && complete)
            {
              // The synthesized entry holds only a message and the error kind, with no file or
              // position.
              problemsList.Add(new RdBuildProblem(
                "Build failed without diagnostic output (check Rider's build log).", ErrorKind, null, null, null,
                null, null));
            }
          }

          return new RdBuildStateResult(sessionId?.ToString(), state, success, problemsList, true, problemsWarning);
        });

        protocol.MoveTypeToNamespace.SetAsync(async (lifetime, parameters) =>
        {
          // Cancelling on termination ends the await below even if the queued work never runs.
          var tcs = lifetime.CreateTaskCompletionSource<RdMoveTypeToNamespaceResult>();
          lifetime.OnTermination(() => tcs.TrySetCanceled());

          solution.Locks.ExecuteOrQueue(lifetime, "MoveTypeToNamespace", () =>
          {
            try
            {
              using (ReadLockCookie.Create())
              {
                // Documents are committed under the read lock before the file and type are looked
                // up.
                psiFiles.CommitAllDocuments();
                using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
                {
                  var sourceFile = McpHostUtil.ResolveSourceFile(solution, parameters.FilePath, out var error);
                  if (sourceFile is null)
                  {
                    // ResolveSourceFile is expected to set the error whenever it returns null.
                    tcs.TrySetResult(Fail(error!));
                    return;
                  }

                  var file = sourceFile.GetPrimaryPsiFile();
                  if (file is null)
                  {
                    tcs.TrySetResult(Fail("Cannot parse file: " + parameters.FilePath));
                    return;
                  }

                  var typeElement = McpHostUtil.FindTypeDeclaration(file, parameters.TypeName)?.DeclaredElement;
                  if (typeElement is null)
                  {
                    tcs.TrySetResult(Fail("Type '" + parameters.TypeName + "' not found in file: " +
                                          parameters.FilePath));
                    return;
                  }

                  // Affects and messages are gathered before the workflow runs, and they are
                  // returned in both preview and applied results.
                  var (affects, messages) = McpHostUtil.CollectAffects(solution, typeElement);

                  // The type being moved is provided through a data context that lives for this execution.
                  using var definition = Lifetime.Define(lifetime);
                  // The same declared elements are registered under both element constants, so the
                  // workflow finds the type whichever one it queries.
                  var declaredElements = typeElement.ToDeclaredElementsDataConstant();
                  var dataRules = DataRules
                    .AddRule("MoveTypeToNamespace", ProjectModelDataConstants.SOLUTION, solution)
                    .AddRule("MoveTypeToNamespace", PsiDataConstants.DECLARED_ELEMENTS, declaredElements)
                    .AddRule("MoveTypeToNamespace", PsiDataConstants.DECLARED_ELEMENTS_FROM_ALL_CONTEXTS,
                      declaredElements)
                    .ToList();
                  var dataContext = Shell.Instance.GetComponent<DataContexts>()
                    .CreateWithDataRules(definition.Lifetime, dataRules);

                  var workflow = new MoveToNamespaceWorkflow(solution, "MoveTypeToNamespace");
                  // The target namespace comes from the request through this provider instead of
                  // being asked for interactively.
                  workflow.SetDataProvider(new MoveToNamespaceDataProvider(parameters.TargetNamespace));

                  if (!workflow.IsAvailable(dataContext))
                  {
                    tcs.TrySetResult(Fail("Move to namespace refactoring is not available for type '" +
                                          parameters.TypeName + "'"));
                    return;
                  }

                  var host = new McpHostUtil.ConflictCollectingHost(solution);
                  var succeeded = false;
                  // Only this event marks the move as done, so a workflow that returns without
                  // finishing leaves it false.
                  workflow.SuccessfullyFinished += (_, _) => succeeded = true;

                  if (parameters.Preview)
                  {
                    // Run the workflow, then roll the solution back afterwards.
                    McpHostUtil.RunWithRollback(solution, psiFiles, "MoveTypeToNamespace.Preview", () =>
                      WorkflowExecuter.ExecuteWithCustomHost(dataContext, workflow, host));
                  }
                  else
                  {
                    // Without preview, the changes made by the workflow stay in the solution.
                    WorkflowExecuter.ExecuteWithCustomHost(dataContext, workflow, host);
                  }

                  // Conflicts take priority: they are returned with the same true flag a success
                  // carries. A workflow that never finished gives a failure even when no conflicts
                  // were found.
                  if (host.Conflicts.Count > 0)
                    tcs.TrySetResult(new RdMoveTypeToNamespaceResult(affects, messages, host.Conflicts, true));
                  else if (!succeeded)
                    tcs.TrySetResult(Fail("Move to namespace did not run (caches not ready or workflow aborted); " +
                                          "nothing was changed"));
                  else
                    tcs.TrySetResult(new RdMoveTypeToNamespaceResult(affects, messages, [], true));
                }
              }
            }
            catch (Exception ex)
            {
              // Any exception becomes a failed result carrying its message, so the awaiting
              // handler does not fault.
              tcs.TrySetResult(Fail(ex.Message));
            }
          });

          return await tcs.Task;
        });
      }));
  }

  /// <summary>
  /// There are five outcomes: no session, a timeout warning, the collected snapshot, the
  /// closed-session snapshot on cancellation, and a read-failure warning on any other exception.
  /// </summary>
  private static async Task<BuildProblemsSnapshot> GetBuildProblemsAsync(Task<BuildProblemsSnapshot>? problemsTask)
  {
    if (problemsTask is null)
      return ourNoSessionSnapshot;

    if (!problemsTask.IsCompleted)
    {
      // The delay does not cancel the problems task, so diagnostics ready after twenty seconds
      // give a timeout on the first poll and the full snapshot on a later poll of the same
      // session.
      var completed = await Task.WhenAny(problemsTask, Task.Delay(ourBuildProblemsWaitTimeout));
      if (completed != problemsTask)
        return new BuildProblemsSnapshot([],
          "Timed out while collecting the build diagnostics, poll build_solution_state again.");
    }

    try
    {
      return await problemsTask;
    }
    catch (OperationCanceledException)
    {
      // the build session has been closed before the diagnostics could be collected
      return ourNoSessionSnapshot;
    }
    catch (Exception e)
    {
      // The exception is logged here and the caller receives only a generic warning.
      ourLogger.Warn(e, "Failed to collect build diagnostics for the MCP build state");
      return new BuildProblemsSnapshot([], "Build diagnostics could not be read from the build session.");
    }
  }

  /// <summary>
  /// If the events cannot be listed, nothing is returned. A single event that fails is counted and
  /// skipped, so with ten events and two failures eight problems come back with a warning naming 2.
  /// </summary>
  private static BuildProblemsSnapshot CollectBuildProblems(ISolution solution, SolutionBuilderRequest request)
  {
    List<BuildEventReference> events;
    try
    {
      events = request.GetAllImportantEvents().ToList();
    }
    catch (Exception e)
    {
      ourLogger.Warn(e, "Failed to enumerate the build events of a completed build");
      return new BuildProblemsSnapshot([], "Build diagnostics could not be read from the build session.");
    }

    var problems = new List<RdBuildProblem>(events.Count);
    var failed = 0;
    foreach (var eventRef in events)
    {
      try
      {
        problems.Add(ToRdBuildProblem(solution, request, eventRef));
      }
      catch (Exception e)
      {
        failed++;
        ourLogger.Warn(e, $"Failed to load the build event at offset {eventRef.Offset}");
      }
    }

    return new BuildProblemsSnapshot(problems,
      failed == 0
        ? null
        : $"{failed} build diagnostic(s) could not be read from the build session and are missing from this report.");
  }

  private static RdBuildProblem ToRdBuildProblem(ISolution solution, SolutionBuilderRequest request,
    BuildEventReference reference)
  {
    // A negative offset marks a problem that carries only a custom message and a kind.
    if (reference.Offset < 0)
    {
      // problems without an event in the session log
      return new RdBuildProblem(reference.CustomMessage ?? "", reference.Kind.ToString().ToUpperInvariant(),
        null, null, null, null, null);
    }

    var buildEvent = request.SessionLoader.LoadEvent(reference.Offset);
    var filePath = buildEvent.FilePath;
    if (filePath != null)
    {
      var solutionDir = solution.SolutionDirectory.FullPath;
      // A path under the solution directory is made relative, so a file at src/A.cs inside the
      // solution folder is reported as src/A.cs.
      if (filePath.StartsWith(solutionDir))
        filePath = filePath.Substring(solutionDir.Length).TrimStart(System.IO.Path.DirectorySeparatorChar,
          System.IO.Path.AltDirectorySeparatorChar);
    }

    // The kind is the upper-cased name of the event kind, and a null message becomes an empty
    // string.
    return new RdBuildProblem(buildEvent.Message ?? "", buildEvent.Kind.ToString().ToUpperInvariant(),
      null, null, filePath, buildEvent.Line, buildEvent.Column);
  }

  /// A failed result carrying only an error message.
  private static RdMoveTypeToNamespaceResult Fail(string message) =>
    new(null, [], [], false, message);

  /// <summary>
  /// Package ids are added first, then the names of referenced projects for each target framework;
  /// references that resolve to no project are skipped.
  /// </summary>
  private static void GetProjectDependencies(IProject project, HashSet<string> dependencies)
  {
    foreach (var reference in project.GetAllPackagesReferences())
    {
      dependencies.Add(reference.ReferenceTargetSpec.Id.ID);
    }

    foreach (var targetFrameworkId in project.TargetFrameworkIds)
    {
      foreach (var reference in project.GetProjectReferences(targetFrameworkId))
      {
        var resolveStore = reference.ResolveResult();
        IProject? projectElement = resolveStore;
        if (projectElement != null)
        {
          dependencies.Add(projectElement.Name);
        }
      }
    }
  }
}
