// Stand-in for the vendor platform's refactorings that move members between types (see RefactoringWorkflowBase:
// the code model's refactoring engine is not here, so they are never available and change nothing).
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.MoveMembers.Common
{
  public abstract class MoveWorkflow : RefactoringWorkflowBase
  {
    protected MoveWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }
  }
}
