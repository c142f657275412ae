// Stand-in for the vendor platform's ResolveErrorType: how a reference resolved.

namespace JetBrains.MelbeTra.Psi.Resolve
{
  public enum ResolveErrorType
  {
    OK,
    DYNAMIC,
    NOT_RESOLVED,
    MULTIPLE_CANDIDATES,
    INCORRECT_PARAMETER_NUMBER
  }
}
