// Stand-in for the vendor platform's WorkflowExecuter: drives a refactoring through its pages and
// conflicts to its changes.
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public class WorkflowExecuter
  {
    private WorkflowExecuter(IRefactoringWorkflow workflow) { Workflow = workflow; }

    public IRefactoringWorkflow Workflow { get; }

    /// <summary>Runs the refactoring with the host; false when a page, a conflict or the refactoring stopped it.</summary>
    public static bool ExecuteWithCustomHost(IDataContext context, IRefactoringWorkflow workflow, SimpleWorkflowHost host)
    {
      var progress = NullProgressIndicator.Create();
      if (!workflow.IsAvailable(context) || !workflow.Initialize(context)) return false;
      for (var page = workflow.FirstPendingRefactoringPage; page != null; page = page.Commit(progress))
        if (!page.Initialize(progress)) return false;
      var conflicts = workflow.FindConflicts(progress).ToList();
      if (conflicts.Count > 0)
      {
        var conflictsPage = host.CreateConflictsPage(new WorkflowExecuter(workflow), conflicts);
        if (conflictsPage != null && !conflictsPage.Initialize(progress)) return false;
      }
      if (!workflow.Execute(progress)) return false;
      workflow.SuccessfulFinish(progress);
      return true;
    }

    /// <summary>Runs the refactoring without a host: its pages as they are, its conflicts ignored.</summary>
    public static bool ExecuteBatch(IDataContext context, IRefactoringWorkflow workflow) =>
      ExecuteWithCustomHost(context, workflow, new SimpleWorkflowHost());
  }
}
