// Stand-in for the vendor platform's IRefactoringWorkflow: a refactoring, from its data context through
// its pages and conflicts to its changes.
using System;
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public interface IRefactoringWorkflow
  {
    bool IsAvailable(IDataContext context);
    /// <summary>Reads what to refactor from the context; false stops the refactoring.</summary>
    bool Initialize(IDataContext context);
    /// <summary>The first page to pass, or null.</summary>
    IRefactoringPage FirstPendingRefactoringPage { get; }
    /// <summary>The conflicts of the changes the pages chose.</summary>
    IEnumerable<IConflict> FindConflicts(IProgressIndicator pi);
    /// <summary>Makes the changes; false when it could not.</summary>
    bool Execute(IProgressIndicator pi);
    /// <summary>Ends a refactoring whose changes were made.</summary>
    void SuccessfulFinish(IProgressIndicator pi);
    event EventHandler SuccessfullyFinished;
    void OnSuccessfullyFinished();
  }
}
