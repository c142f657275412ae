// Stand-in for the vendor platform's RenameProjectSupport: what a product does for a rename of a
// project (its step in the solution, the name check, the fix of linked files, and what it tells on
// the start and end of the rename).
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Refactorings.RenameProject
{
  public abstract class RenameProjectSupport
  {
    public abstract IRenameInSolutionAction CreateRenameInSolutionAction(RenameProjectDataModel model);
    public abstract bool HasProjectInSolution(RenameProjectDataModel model, string name);
    public abstract RenameProjectTransaction.IProjectModelFix CreateLinkedFilesFix(RenameProjectDataModel model);
    public virtual void OnStart(RenameProjectDataModel model) { }
    public virtual void OnFinish(RenameProjectDataModel model) { }
    public virtual void OnSuccessfulFinish(RenameProjectDataModel model, IProgressIndicator pi) { }
  }
}
