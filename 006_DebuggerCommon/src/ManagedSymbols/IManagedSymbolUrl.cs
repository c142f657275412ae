using Debugger.Common.PathResolution;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>The path or URL of a document as a module's symbols record it.</summary>
  public interface IManagedSymbolUrl : ISymbolUrl
  {
  }
}
