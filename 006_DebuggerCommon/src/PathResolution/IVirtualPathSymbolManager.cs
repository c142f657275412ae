using JetBrains.Annotations;

namespace Debugger.Common.PathResolution
{
  /// <summary>A source file the user works with, as the symbols may know it: by the URL they record, else by the user's path.</summary>
  public interface IVirtualPathSymbolManager
  {
    /// <summary>The URL the symbols record for the file; null when it is not known.</summary>
    [CanBeNull] ISymbolUrl TryGetSymbolUrl();

    /// <summary>The file's path on the user's machine that fits the symbols best.</summary>
    [NotNull] IUserDebugPath ResolveBestUserPath();
  }
}
