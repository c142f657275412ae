// Stand-in for the vendor platform's move-to-namespace refactoring (a host: the code model's
// refactoring engine is not here, so the refactoring is never available and changes nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.Move.MoveToNamespace
{
  public class MoveToNamespaceWorkflow : IRefactoringWorkflow
  {
    public MoveToNamespaceWorkflow(ISolution solution, string actionId) { Solution = solution; ActionId = actionId; }

    public ISolution Solution { get; }
    public string ActionId { get; }
    public MoveToNamespaceDataProvider DataProvider { get; private set; }

    public void SetDataProvider(MoveToNamespaceDataProvider dataProvider) => DataProvider = dataProvider;

    public bool IsAvailable(IDataContext context) => false;
    public bool Initialize(IDataContext context) => false;
    public IRefactoringPage FirstPendingRefactoringPage => null;
    public IEnumerable<IConflict> FindConflicts(IProgressIndicator pi) => Enumerable.Empty<IConflict>();
    public bool Execute(IProgressIndicator pi) => false;
    public event EventHandler SuccessfullyFinished;
    public void OnSuccessfullyFinished() => SuccessfullyFinished?.Invoke(this, EventArgs.Empty);
  }
}
