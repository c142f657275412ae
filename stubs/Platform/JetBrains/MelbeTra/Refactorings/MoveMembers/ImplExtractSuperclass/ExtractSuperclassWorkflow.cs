// Stand-in for the vendor platform's extract-base-class refactoring (see MoveWorkflow).
using JetBrains.MelbeTra.Refactorings.MoveMembers.Common;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.MoveMembers.ImplExtractSuperclass
{
  public class ExtractSuperclassWorkflow : ExtractParentWorkflow
  {
    public ExtractSuperclassWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }
  }
}
