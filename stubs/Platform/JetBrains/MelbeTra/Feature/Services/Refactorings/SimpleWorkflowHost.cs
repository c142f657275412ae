// Stand-in for the vendor platform's SimpleWorkflowHost: runs a refactoring without its UI; a host
// that derives from it decides what to do with the conflicts.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public class SimpleWorkflowHost
  {
    /// <summary>The page that shows the conflicts, or null to go on.</summary>
    public virtual IRefactoringPage CreateConflictsPage(WorkflowExecuter executer, IEnumerable<IConflict> conflicts) => null;
  }
}
