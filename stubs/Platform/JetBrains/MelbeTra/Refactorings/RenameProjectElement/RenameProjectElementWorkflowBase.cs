// Stand-in for the vendor platform's RenameProjectElementWorkflowBase: the rename of an element of the
// project model (the element of the data context that the workflow takes), its changes made before
// its refactoring's executer runs.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Refactorings.Workflow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.MelbeTra.Refactorings.RenameProjectElement
{
  public abstract class RenameProjectElementWorkflowBase<T> : IRefactoringWorkflow where T : class, IProjectModelElement
  {
    private readonly LifetimeDefinition myWorkflowExecuterLifetime = new LifetimeDefinition();

    protected RenameProjectElementWorkflowBase(ISolution solution, string actionId)
    {
      Solution = solution;
      ActionId = actionId;
    }

    public ISolution Solution { get; }
    public string ActionId { get; }
    /// <summary>The element renamed, once the workflow is initialized.</summary>
    public T Element { get; private set; }
    /// <summary>Lasts while the workflow runs.</summary>
    public Lifetime WorkflowExecuterLifetime => myWorkflowExecuterLifetime.Lifetime;
    protected IPsiServices PsiServices => Solution.GetPsiServices();

    public TComponent GetComponent<TComponent>() where TComponent : class => Solution.GetComponent<TComponent>();

    /// <summary>The element of the workflow's kind, or null for another.</summary>
    protected abstract T GetElementToRename(IProjectModelElement element);

    public virtual bool IsAvailable(IDataContext context) => GetElementToRename(context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENT)) != null;

    public virtual bool Initialize(IDataContext context)
    {
      Element = GetElementToRename(context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENT));
      return Element != null;
    }

    public abstract IRefactoringPage FirstPendingRefactoringPage { get; }

    public virtual IEnumerable<IConflict> FindConflicts(IProgressIndicator pi) => Enumerable.Empty<IConflict>();

    /// <summary>Makes the changes that come before the refactoring's; false stops it.</summary>
    public abstract bool PreExecute(IProgressIndicator pi);

    public abstract IRefactoringExecuter CreateRefactoring(IRefactoringDriver driver);

    public bool Execute(IProgressIndicator pi) => PreExecute(pi) && CreateRefactoring(null).Execute(pi);

    public void SuccessfulFinish(IProgressIndicator pi)
    {
      OnSuccessfullyFinished();
      myWorkflowExecuterLifetime.Terminate();
    }

    public event EventHandler SuccessfullyFinished;

    protected virtual void OnSuccessfullyFinished() => SuccessfullyFinished?.Invoke(this, EventArgs.Empty);

    void IRefactoringWorkflow.OnSuccessfullyFinished() => OnSuccessfullyFinished();
  }
}
