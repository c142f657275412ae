namespace Debugger.Common.ManagedSymbols
{
  /// <summary>Why a module's symbols were not read.</summary>
  public enum SymbolsLoadingFailureReason
  {
    Other,
    WrongSymbolsKind,
    AssemblyNotFound,
    SymbolsNotFound,
    SymbolsMismatch
  }
}
