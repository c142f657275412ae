using JetBrains.Annotations;

namespace Debugger.Common.PathResolution
{
  /// <summary>Tells whether a symbols' document name is the document a URL points at (after the debugger's path mappings).</summary>
  public interface IPathResolutionManager
  {
    bool Compare([NotNull] ISymbolUrl symbolUrl, [NotNull] string documentName);
  }
}
