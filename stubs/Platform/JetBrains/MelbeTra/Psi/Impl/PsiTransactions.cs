// Stand-in for the vendor platform's code-model transactions: the change runs as it is (the
// stand-in keeps no undo history of it).
using System;

namespace JetBrains.MelbeTra.Psi.Impl
{
  public class PsiTransactions : IPsiTransactions
  {
    public PsiTransactionResult Execute(string commandName, Action action)
    {
      action();
      return new PsiTransactionResult(true);
    }
  }
}
