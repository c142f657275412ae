// Stand-in for the vendor platform's SolutionDocumentTransactionManager: the transactions over the
// solution's documents (the backend's component derives from it).
using JetBrains.DocumentModel.Transactions;

namespace JetBrains.DocumentManagers.Transactions
{
  public class SolutionDocumentTransactionManager : DocumentTransactionManager
  {
  }
}
