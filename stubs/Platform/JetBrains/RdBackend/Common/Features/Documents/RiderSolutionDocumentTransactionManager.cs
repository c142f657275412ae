// Stand-in for the vendor platform's RiderSolutionDocumentTransactionManager: the transaction
// manager of the solution's documents.
using JetBrains.DocumentModel.Transactions;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  [SolutionComponent]
  public class RiderSolutionDocumentTransactionManager : DocumentTransactionManager
  {
  }
}
