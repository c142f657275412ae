// Stand-in for the vendor platform's RefactoringWorkflowBase: what refactorings share (a host: the
// code model's refactoring engine is not here, so a refactoring is never available and changes nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public abstract class RefactoringWorkflowBase : IRefactoringWorkflow
  {
    protected RefactoringWorkflowBase(ISolution solution, string actionId) { Solution = solution; ActionId = actionId; }

    public ISolution Solution { get; }
    public string ActionId { get; }

    public virtual bool IsAvailable(IDataContext context) => false;
    public virtual bool Initialize(IDataContext context) => false;
    public virtual IRefactoringPage FirstPendingRefactoringPage => null;
    public virtual IEnumerable<IConflict> FindConflicts(IProgressIndicator pi) => Enumerable.Empty<IConflict>();
    public virtual bool Execute(IProgressIndicator pi) => false;
    public virtual void SuccessfulFinish(IProgressIndicator pi) => OnSuccessfullyFinished();
    public event EventHandler SuccessfullyFinished;
    public void OnSuccessfullyFinished() => SuccessfullyFinished?.Invoke(this, EventArgs.Empty);
  }
}
