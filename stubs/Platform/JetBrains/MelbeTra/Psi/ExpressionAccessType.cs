// Stand-in for the vendor platform's ExpressionAccessType: whether an expression's value is read, written or both.
namespace JetBrains.MelbeTra.Psi
{
  [System.Flags]
  public enum ExpressionAccessType
  {
    None = 0,
    Read = 1,
    Write = 2,
    ReadWrite = Read | Write,
    Other = 4
  }
}
