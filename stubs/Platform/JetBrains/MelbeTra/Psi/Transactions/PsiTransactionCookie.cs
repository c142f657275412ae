// Stand-in for the vendor platform's PsiTransactionCookie: a transaction of the code model under a
// name, committed or ended by its default action when disposed (the stand-in's code model keeps no
// changes to undo).
using System;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Transactions
{
  public sealed class PsiTransactionCookie : IDisposable
  {
    public PsiTransactionCookie(IPsiServices services, DefaultAction defaultAction, string name) { }

    public void Commit() { }

    public void Dispose() { }
  }
}
