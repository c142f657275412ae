// Stand-in for the vendor platform's cookie of a document transaction. The backend's documents
// change through the IDE here, so the transaction has nothing of its own to commit.
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers.Transactions
{
  public sealed class DocumentTransactionCookie : ITransactionCookie
  {
    public DocumentTransactionCookie(DefaultAction defaultAction, string commandName)
    {
      DefaultAction = defaultAction;
      CommandName = commandName;
    }

    public DefaultAction DefaultAction { get; }
    public string CommandName { get; }
    public void Dispose() { }
  }
}
