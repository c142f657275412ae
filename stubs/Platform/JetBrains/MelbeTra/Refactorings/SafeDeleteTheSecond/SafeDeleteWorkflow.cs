// Stand-in for the vendor platform's safe-delete refactoring (see RefactoringWorkflowBase: never available here).
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.SafeDeleteTheSecond
{
  public class SafeDeleteWorkflow : RefactoringWorkflowBase
  {
    public SafeDeleteWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }

    public SafeDeleteDataProvider DataProvider { get; private set; }

    public void SetDataProvider(SafeDeleteDataProvider dataProvider) => DataProvider = dataProvider;
  }
}
