namespace Debugger.Common.ManagedSymbols
{
  /// <summary>The format a module's symbols were read from.</summary>
  public enum SymbolsType
  {
    NONE,
    Windows,
    Portable,
    Mdb
  }
}
