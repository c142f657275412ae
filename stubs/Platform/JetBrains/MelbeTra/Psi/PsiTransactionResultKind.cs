// Stand-in for the vendor platform's PsiTransactionResultKind: whether a transaction of the code model was kept.

namespace JetBrains.MelbeTra.Psi
{
  public enum PsiTransactionResultKind
  {
    Committed,
    RolledBack
  }
}
