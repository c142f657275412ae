// Stand-in for the vendor platform's extract-interface refactoring (see MoveWorkflow).
using JetBrains.MelbeTra.Refactorings.MoveMembers.Common;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.MoveMembers.ImplExtractInterface
{
  public class ExtractInterfaceWorkflow : ExtractParentWorkflow
  {
    public ExtractInterfaceWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }
  }
}
