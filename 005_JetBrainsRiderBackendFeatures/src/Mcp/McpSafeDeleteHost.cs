/*
 * Registers an async handler for the SafeDelete call of the solution's AI MCP model once solution
 * loading is done. Each call resolves a file path and symbol name to a declared element. An
 * overridable member is widened to its root super members and every member implementing them. A
 * Safe Delete workflow then runs against a data context built from that element. The work runs
 * under a read lock queued through the solution locks, and its outcome goes back through a task
 * completion source that the async handler awaits.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Refactorings.SafeDeleteTheSecond;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Mcp
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  public class McpSafeDeleteHost : IStartupActivity
  {
    public McpSafeDeleteHost(ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles)
    {
      // The constructor only schedules work; the handler itself is installed later by the
      // AfterDone load task.
      solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask(GetType(),
        SolutionLoadTaskKinds.AfterDone,
        () =>
        {
          solutionModel.GetCurrentSolution().GetAIMcpModel().SafeDelete.SetAsync(
            async (lifetime, parameters) =>
            {
              // The source is tied to the call's lifetime, so if the call ends before the queued
              // work replies, the awaited task is cancelled and later TrySetResult calls do
              // nothing.
              var tcs = lifetime.CreateTaskCompletionSource<RdSafeDeleteResult>();
              lifetime.OnTermination(() => tcs.TrySetCanceled());

              // AfterDone runs on the BackgroundThread (no lock), so hop through ExecuteOrQueue.
              solution.Locks.ExecuteOrQueue(lifetime, "Mcp.SafeDelete", () =>
              {
                try
                {
                  using var _ = ReadLockCookie.Create();

                  // Commit any pending in-memory edits so the PSI matches the buffer's text.
                  psiFiles.CommitAllDocuments();

                  using var ccc = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
                  // Each resolution step that fails replies through Fail and returns at once, so
                  // later steps can rely on non-null values.
                  var sourceFile = McpHostUtil.ResolveSourceFile(solution, parameters.FilePath, out var error);
                  if (sourceFile == null) { tcs.TrySetResult(Fail(error)); return; }

                  var file = sourceFile.GetPrimaryPsiFile();
                  if (file == null) { tcs.TrySetResult(Fail("Cannot parse file: " + parameters.FilePath)); return; }

                  var declaredElement = McpHostUtil.ResolveSymbol(file, parameters.SymbolName);
                  if (declaredElement == null)
                  {
                    tcs.TrySetResult(Fail("Symbol '" + parameters.SymbolName + "' not found in file: " + parameters.FilePath));
                    return;
                  }

                  // The requested symbol is always listed first, and the file set compares paths
                  // ordinally, so paths differing only in case count as separate entries.
                  var deleted = new List<string> { McpHostUtil.Present(declaredElement) };
                  var affectedFiles = new HashSet<string>(System.StringComparer.Ordinal);
                  McpHostUtil.AddDeclarationFiles(solution, declaredElement, affectedFiles);

                  // When the target is an overridable member, expand to its root super members
                  // and every member implementing them, so the whole hierarchy is deleted.
                  if (declaredElement is IOverridableMember overridable)
                  {
                    var seen = new HashSet<IOverridableMember> { overridable };
                    var implicit_ = overridable.GetRootSuperMembers()
                      .Select(r => r.Member)
                      .OfType<IOverridableMember>()
                      .ToList();
                    // With no root super members the member searches for its own implementers; it
                    // is already in seen, so it is not listed twice. With roots, each root is
                    // listed and searched in turn.
                    if (implicit_.Count == 0) implicit_.Add(overridable);

                    foreach (var o in implicit_)
                    {
                      if (seen.Add(o))
                      {
                        deleted.Add(McpHostUtil.Present(o));
                        McpHostUtil.AddDeclarationFiles(solution, o, affectedFiles);
                      }

                      // The lock on seen serializes the callback's updates to seen, deleted and
                      // affectedFiles while the finder reports results, and seen.Add keeps a
                      // member reached from two roots from being listed twice.
                      var consumer = new FindResultConsumer(result =>
                      {
                        lock (seen)
                        {
                          if (result is FindResultOverridableMember fom && seen.Add(fom.OverridableMember))
                          {
                            deleted.Add(McpHostUtil.Present(fom.OverridableMember));
                            McpHostUtil.AddDeclarationFiles(solution, fom.OverridableMember, affectedFiles);
                          }
                        }
                        return FindExecution.Continue;
                      });
                      solution.GetPsiServices().ParallelFinder.FindImplementingMembers(
                        o, o.GetSearchDomain(), consumer, false, NullProgressIndicator.Create());
                    }
                  }

                  // Sorting gives the reply a stable file order, independent of the order in which
                  // declarations were found.
                  var principalFiles = affectedFiles.OrderBy(f => f, System.StringComparer.Ordinal).ToList();
                  // This child lifetime owns the data context below and is ended in the finally
                  // block on every exit path, including the early returns.
                  var lifetimeDef = Lifetime.Define(lifetime);
                  try
                  {
                    var elements = declaredElement.ToDeclaredElementsDataConstant();
                    // The workflow reads the solution and the target element from these rules; the
                    // same element array is supplied under both element keys.
                    var rules = DataRules
                      .AddRule("SafeDelete", ProjectModelDataConstants.SOLUTION, solution)
                      .AddRule("SafeDelete", PsiDataConstants.DECLARED_ELEMENTS, elements)
                      .AddRule("SafeDelete", PsiDataConstants.DECLARED_ELEMENTS_FROM_ALL_CONTEXTS, elements);

                    var dataContexts = Shell.Instance.GetComponent<DataContexts>();
                    var dataContext = dataContexts.CreateWithDataRules(lifetimeDef.Lifetime, rules);

                    var workflow = new McpSafeDeleteWorkflow(solution, parameters.Preview);
                    workflow.SetDataProvider(new SafeDeleteDataProvider());

                    // The availability check runs before any execution, so an unsupported symbol
                    // gets a failure reply and nothing is changed.
                    if (!workflow.IsAvailable(dataContext))
                    {
                      tcs.TrySetResult(Fail("Safe Delete is not available for '" + parameters.SymbolName + "'"));
                      return;
                    }

                    var succeeded = false;
                    // The flag is set only through the workflow's success event, which the preview
                    // override also raises.
                    workflow.SuccessfullyFinished += delegate { succeeded = true; };

                    var host = new McpHostUtil.ConflictCollectingHost(solution);
                    if (parameters.Preview)
                    {
                      McpHostUtil.RunWithRollback(solution, psiFiles, "Mcp.SafeDelete.Preview", () =>
                      {
                        WorkflowExecuter.ExecuteWithCustomHost(dataContext, workflow, host);
                      });
                    }
                    else
                    {
                      WorkflowExecuter.ExecuteWithCustomHost(dataContext, workflow, host);
                    }

                    // Conflicts are returned with the success flag true and no message, so a
                    // caller must inspect the conflict list to tell this reply from a clean
                    // deletion.
                    if (host.Conflicts.Count > 0)
                    {
                      var conflicts = new RdSafeDeleteResult(
                        host.Conflicts, deleted, principalFiles, true, null);
                      tcs.TrySetResult(conflicts);
                      return;
                    }

                    // Distinguish success from "ran but deleted nothing" via the SuccessfullyFinished flag.
                    if (!succeeded)
                    {
                      // Reached when the workflow ran without conflicts but never raised its
                      // success event.
                      tcs.TrySetResult(Fail("Safe Delete did not run (caches not ready or workflow aborted); nothing was deleted"));
                      return;
                    }

                    tcs.TrySetResult(new RdSafeDeleteResult(
                      new List<RdRefactoringConflict>(), deleted, principalFiles, true, null));
                  }
                  finally
                  {
                    lifetimeDef?.Dispose();
                  }
                }
                catch (System.Exception ex)
                {
                  // Any exception inside the queued work becomes a failure reply carrying only the
                  // exception message, so the awaiting task still completes.
                  tcs.TrySetResult(Fail(ex.Message));
                }
              });

              return await tcs.Task;
            });
        }));
    }

    /// <summary>
    /// Failure replies carry empty conflict, symbol and file lists, the success flag false and the
    /// given message.
    /// </summary>
    private static RdSafeDeleteResult Fail(string message)
      => new RdSafeDeleteResult(new List<RdRefactoringConflict>(), new List<string>(), new List<string>(), false, message);

    private sealed class McpSafeDeleteWorkflow : SafeDeleteWorkflow
    {
      private readonly bool myPreview;

      public McpSafeDeleteWorkflow(ISolution solution, bool preview) : base(solution, "SafeDelete")
      {
        myPreview = preview;
      }

      /// <summary>
      /// In preview the base finishing step is skipped and only the success event is raised, so the
      /// caller's succeeded flag is still set while the run stays inside the rollback.
      /// </summary>
      public override void SuccessfulFinish(IProgressIndicator pi)
      {
        if (myPreview)
        {
          OnSuccessfullyFinished();
          return;
        }
        base.SuccessfulFinish(pi);
      }
    }
  }
}
