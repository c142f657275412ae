using System.IO;
using JetBrains.Annotations;

namespace Debugger.Common.Location
{
  /// <summary>Where a symbol file can be read from: a file on disk or a stream a server sends.</summary>
  public interface ISymbolsLocation
  {
    /// <summary>Where it is, for logs and messages.</summary>
    [NotNull] string Presentation { get; }

    /// <summary>A new stream over the symbols, positioned at their start; the caller disposes it.</summary>
    [NotNull] Stream OpenForReading();
  }
}
