using System.Collections.Generic;
using Debugger.Common.Location;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>
  ///   Finds pdb files for the given assembly path.
  /// </summary>
  public interface IPdbSearcher
  {
    /// <summary>
    /// Never returns null or null items; an assembly with no symbols gives an empty sequence.
    /// </summary>
    [NotNull]
    [ItemNotNull]
    IEnumerable<ISymbolsLocation> FindPdbsForAssembly([NotNull] FileSystemPath assemblyPath);
  }
}
