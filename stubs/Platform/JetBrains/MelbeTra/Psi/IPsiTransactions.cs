// Stand-in for the vendor platform's transactions of the code model: a change of the code is made
// inside one, under its name.
using System;

namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiTransactions
  {
    PsiTransactionResult Execute(string commandName, Action action);
  }
}
