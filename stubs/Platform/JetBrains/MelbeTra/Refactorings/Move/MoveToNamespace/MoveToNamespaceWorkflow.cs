// Stand-in for the vendor platform's move-to-namespace refactoring (see RefactoringWorkflowBase: never available here).
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.Move.MoveToNamespace
{
  public class MoveToNamespaceWorkflow : RefactoringWorkflowBase
  {
    public MoveToNamespaceWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }

    public MoveToNamespaceDataProvider DataProvider { get; private set; }

    public void SetDataProvider(MoveToNamespaceDataProvider dataProvider) => DataProvider = dataProvider;
  }
}
