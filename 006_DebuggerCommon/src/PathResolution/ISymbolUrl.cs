using JetBrains.Annotations;

namespace Debugger.Common.PathResolution
{
  /// <summary>A source document's path as a module's symbols record it.</summary>
  public interface ISymbolUrl
  {
    /// <summary>The path or URL as recorded.</summary>
    [NotNull] string OriginUrl { get; }

    /// <summary>The document's file name.</summary>
    ShortName ShortName { get; }
  }
}
