// Stand-in for the vendor platform's IRenameInSolutionAction: the step of a project's rename that
// changes the solution, undone by its rollback.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.RenameProject
{
  public interface IRenameInSolutionAction
  {
    string Name { get; }
    void Commit();
    void Rollback();
    IProject GetNewProject();
  }
}
