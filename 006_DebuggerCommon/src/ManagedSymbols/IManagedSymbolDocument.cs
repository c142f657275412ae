using JetBrains.Annotations;
using JetBrains.Metadata.Debug;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>A source document the symbols of a module refer to.</summary>
  public interface IManagedSymbolDocument
  {
    /// <summary>The document's path or URL as the symbols record it.</summary>
    [NotNull] IManagedSymbolUrl Url { get; }

    /// <summary>Where the document's debug data was read from.</summary>
    DebugDataOrigin Origin { get; }

    /// <summary>The hash of the source file the symbols were built from, as they hold it; null when they hold none.</summary>
    [CanBeNull] byte[] Checksum { get; }

    /// <summary>The methods that have sequence points in the document.</summary>
    [NotNull] System.Collections.Generic.IReadOnlyList<IManagedSymbolMethod> Methods { get; }
  }
}
