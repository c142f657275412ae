namespace Debugger.Common.ManagedSymbols
{
  /// <summary>The module whose symbols a reader reads.</summary>
  public interface ISymbolModuleInfo
  {
  }
}
