/*
 * Once solution loading finishes, this code binds an async handler to the AI MCP model's
 * AdjustNamespaces call. Each request turns its Scope into either a project or the project folders
 * at a path. It then builds a data context from those roots and runs the adjust-namespaces
 * workflow as a batch, or inside McpHostUtil.RunWithRollback when Preview is set. A task
 * completion source carries the outcome from the queued work item back to the awaiting handler.
 * Failures and exceptions become a result whose success flag is false and which holds a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Refactorings.Move.AdjustNamespaces;
using JetBrains.MelbeTra.Refactorings.Move.AdjustNamespaces.Impl;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Mcp
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  public class McpAdjustNamespacesHost : IStartupActivity
  {
    public McpAdjustNamespacesHost(ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles)
    {
      var scheduler = solution.GetComponent<ISolutionLoadTasksScheduler>();
      // The handler is bound only when this Done-kind load task runs, not when the constructor
      // runs.
      scheduler.EnqueueTask(new SolutionLoadTask(GetType(), SolutionLoadTaskKinds.Done, () =>
      {
        solutionModel
          .GetCurrentSolution()
          .GetAIMcpModel()
          .AdjustNamespaces.SetAsync(async (lifetime, parameters) =>
          {
            // The source is completed from the queued callback below. If the request lifetime ends
            // first, the source is cancelled, and any TrySetResult call after that has no effect.
            var tcs = lifetime.CreateTaskCompletionSource<RdAdjustNamespacesResult>();
            lifetime.OnTermination(() => { tcs.TrySetCanceled(); });
            // The work runs now or later, bound to the request lifetime. The handler itself only
            // awaits the task completion source.
            solution.Locks.ExecuteOrQueue(lifetime, "Mcp.AdjustNamespaces", () =>
            {
              try
              {
                using (ReadLockCookie.Create())
                {
                  // Committing documents first lets the workflow see text edits that have not yet
                  // been committed to PSI.
                  psiFiles.CommitAllDocuments();

                  var roots = new List<IProjectModelElement>();
                  // A project name takes priority. Otherwise Scope is read as a path, and a
                  // relative value such as "src/Foo" is combined with the solution directory. Only
                  // IProjectFolder items are kept, so a path to a single file yields no roots.
                  var project = solution.GetProjectByName(parameters.Scope);
                  if (project != null)
                    roots.Add(project);
                  else
                  {
                    var path = VirtualFileSystemPath.TryParse(parameters.Scope, InteractionContext.SolutionContext);
                    if (path.IsEmpty || !path.IsAbsolute)
                      path = solution.SolutionDirectory.Combine(parameters.Scope);
                    roots.AddRange(solution.FindProjectItemsByLocation(path).OfType<IProjectFolder>());
                  }

                  if (roots.Count == 0)
                  {
                    tcs.TrySetResult(Fail("Scope not found in solution (expected a project name or a folder path): " + parameters.Scope));
                    return;
                  }

                  // This nested lifetime owns the data context and ends with the using block.
                  using (var definition = Lifetime.Define(lifetime))
                  {
                    // The rules give the workflow both the solution and the chosen roots as its
                    // data-context inputs.
                    var rules = DataRules.AddRule(DataRules.AddRule<ISolution>("AdjustNamespaces", ProjectModelDataConstants.SOLUTION, solution),
                      "AdjustNamespaces", ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS, roots.ToArray());
                    var dataContexts = Shell.Instance.GetComponent<DataContexts>();
                    var dataContext = dataContexts.CreateWithDataRules(definition.Lifetime, rules);

                    var conflicts = new List<string>();
                    var workflow = new AdjustNamespacesWorkflow(solution, "Refactorings.AdjustNamespaces");
                    // The provider fills the conflicts list, which is turned into the returned
                    // conflicts after the run.
                    workflow.SetDataProvider(new AdjustNamespacesDataProvider(conflicts));

                    if (!workflow.IsAvailable(dataContext))
                    {
                      tcs.TrySetResult(Fail("Adjust Namespaces refactoring is not available"));
                      return;
                    }

                    // Both branches run the same batch, and workflow.Model is checked afterwards
                    // in either case.
                    if (parameters.Preview)
                    {
                      McpHostUtil.RunWithRollback(solution, psiFiles, "Mcp.AdjustNamespaces.Preview",
                        () => { WorkflowExecuter.ExecuteBatch(dataContext, workflow); });
                    }
                    else
                      WorkflowExecuter.ExecuteBatch(dataContext, workflow);

                    if (workflow.Model == null)
                    {
                      tcs.TrySetResult(Fail("Refactoring did not run (empty scope or caches not ready)"));
                      return;
                    }

                    // Only items marked Included are counted. For example, if 3 items are listed
                    // and 2 are included, the count reported is 2.
                    var changedFiles = workflow.Model.ProjectFilesWithProblems
                      .Where(i => i.Included)
                      .ToList();
                    // Sorting with an ordinal comparer gives a stable order that does not depend
                    // on culture.
                    var changedFilesPresented = changedFiles
                      .Select(i => McpHostUtil.PresentPath(solution, i.ProjectItem.Location))
                      .OrderBy(f => f, StringComparer.Ordinal)
                      .ToList();
                    var conflictsToReturn = conflicts
                      .Select(description => new RdRefactoringConflict("conflict", description, null))
                      .ToList();
                    tcs.TrySetResult(new RdAdjustNamespacesResult(changedFiles.Count, conflictsToReturn, changedFilesPresented, true, null));
                  }
                }
              }
              catch (Exception ex)
              {
                // Exceptions are reported as a failed result, so the awaited task does not fault.
                tcs.TrySetResult(Fail(ex.Message));
              }
            });
            return await tcs.Task;
          });
      }));
    }

    /// <summary>
    /// Builds a failure result with a count of zero, empty lists and the success flag set to false.
    /// </summary>
    private static RdAdjustNamespacesResult Fail(string message)
    {
      return new RdAdjustNamespacesResult(0, new List<RdRefactoringConflict>(), new List<string>(), false, message);
    }
  }
}
