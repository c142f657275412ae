// Stand-in for the vendor platform's adjust-namespaces refactoring (see RefactoringWorkflowBase: never
// available here, so it builds no model).
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Refactorings.Move.AdjustNamespaces.Impl;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.Move.AdjustNamespaces
{
  public class AdjustNamespacesWorkflow : RefactoringWorkflowBase
  {
    public AdjustNamespacesWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }

    public AdjustNamespacesDataProvider DataProvider { get; private set; }

    /// <summary>The files whose namespaces the refactoring found out of line, once it has run.</summary>
    public AdjustNamespacesModel Model { get; protected set; }

    public void SetDataProvider(AdjustNamespacesDataProvider dataProvider) => DataProvider = dataProvider;
  }
}
