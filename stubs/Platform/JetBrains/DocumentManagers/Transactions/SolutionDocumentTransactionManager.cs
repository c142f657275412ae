// Stand-in for the vendor platform's SolutionDocumentTransactionManager: the transactions over the
// solution's documents (the backend's component derives from it); work asked to run right after the
// transaction runs now when none is open, else once it commits.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel.Transactions;
using JetBrains.Lifetimes;

namespace JetBrains.DocumentManagers.Transactions
{
  public class SolutionDocumentTransactionManager : DocumentTransactionManager
  {
    public void ExecuteRightAfterTransaction(Lifetime lifetime, Action action)
    {
      if (CurrentTransaction == null)
      {
        lifetime.TryExecute(action);
        return;
      }
      AfterTransactionCommit.AdviseOnce(lifetime, _ => action());
    }

    public ITransactionCookie CreateTransactionCookie(JetBrains.ProjectModel.DefaultAction defaultAction, string commandName, JetBrains.Util.IUndoRedoHandler handler,
      bool optimizeChangesOnCommit, JetBrains.Application.Progress.IProgressIndicator progressIndicator) =>
      new DocumentTransactionCookie(defaultAction, commandName);
  }
}
