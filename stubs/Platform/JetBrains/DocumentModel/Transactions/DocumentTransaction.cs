// Stand-in for the vendor platform's DocumentTransaction: a named change of documents.
namespace JetBrains.DocumentModel.Transactions
{
  public sealed class DocumentTransaction
  {
    public DocumentTransaction(string commandName) { CommandName = commandName; }
    public string CommandName { get; }
  }
}
