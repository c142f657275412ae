// Stand-in for the vendor platform's DocumentTransactionManager: the transactions in which documents
// change, and the signals around the commit of each (a host: the backend's documents change
// through the IDE here).
using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace JetBrains.DocumentModel.Transactions
{
  public class DocumentTransactionManager
  {
    public ISignal<Unit> BeforeTransactionCommit { get; } = new Signal<Unit>();
    public ISignal<Unit> AfterTransactionCommit { get; } = new Signal<Unit>();
    public DocumentTransaction CurrentTransaction { get; private set; }
  }
}
