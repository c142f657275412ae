// Stand-in for the vendor platform's RenameWorkflowProvider: gives the rename action's workflows of the
// elements in a data context.
using System.Collections.Generic;
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific
{
  public abstract class RenameWorkflowProvider
  {
    /// <summary>The id of the rename action, which the workflows name as theirs.</summary>
    public string ActionId => "Rename";

    public abstract IEnumerable<IRefactoringWorkflow> CreateWorkflow(IDataContext dataContext);
  }
}
