// Stand-in for the vendor platform's PsiTransactionResult: how a transaction of the code model ended.

namespace JetBrains.MelbeTra.Psi
{
  public class PsiTransactionResult
  {
    public PsiTransactionResult(bool succeded, string failureDescription = null)
    {
      Succeded = succeded;
      FailureDescription = failureDescription;
    }

    public bool Succeded { get; }
    public PsiTransactionResultKind Result => Succeded ? PsiTransactionResultKind.Committed : PsiTransactionResultKind.RolledBack;
    public string FailureDescription { get; }
  }
}
