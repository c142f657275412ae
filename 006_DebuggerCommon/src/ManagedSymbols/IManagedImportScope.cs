namespace Debugger.Common.ManagedSymbols
{
  /// <summary>The import scope (the usings) that a local scope of the symbols is in.</summary>
  public interface IManagedImportScope
  {
  }
}
