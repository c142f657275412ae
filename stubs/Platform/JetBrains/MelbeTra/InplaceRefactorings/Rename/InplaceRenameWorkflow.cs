// Stand-in for the vendor platform's InplaceRenameWorkflow: renames a declared element to a new name
// in the editor (see RefactoringWorkflowBase: never available here).
using System;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.InplaceRefactorings.Rename
{
  public class InplaceRenameWorkflow : RefactoringWorkflowBase
  {
    public InplaceRenameWorkflow(ISolution solution, IDeclaredElement element, string newName, Func<bool> confirm, IDeclaration declaration)
      : base(solution, "InplaceRename")
    {
      Element = element;
      NewName = newName;
    }

    public IDeclaredElement Element { get; }
    public string NewName { get; }
  }
}
