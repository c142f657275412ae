// Stand-in for the vendor platform's ITransactionCookie: an open transaction of the solution's
// documents, which commits or rolls back when it ends as its default action says.
using System;
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers.Transactions
{
  public interface ITransactionCookie : IDisposable
  {
    DefaultAction DefaultAction { get; }
    string CommandName { get; }
  }
}
