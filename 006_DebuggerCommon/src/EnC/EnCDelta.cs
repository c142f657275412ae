using System.Collections.Generic;
using JetBrains.Annotations;

namespace Debugger.Common.EnC
{
  /// <summary>
  /// An edit-and-continue update of a module: the pdb delta of the recompiled methods, their tokens, and for each
  /// changed document the lines that moved (a change applies from its old line to the next change's old line).
  /// </summary>
  public sealed class EnCDelta
  {
    public EnCDelta([NotNull] byte[] pdbDelta, [NotNull] int[] updatedMethods, [NotNull] IReadOnlyDictionary<string, IReadOnlyList<(int OldLine, int NewLine)>> lineUpdates)
    {
      PdbDelta = pdbDelta;
      UpdatedMethods = updatedMethods;
      LineUpdates = lineUpdates;
    }

    [NotNull] public byte[] PdbDelta { get; }
    [NotNull] public int[] UpdatedMethods { get; }
    [NotNull] public IReadOnlyDictionary<string, IReadOnlyList<(int OldLine, int NewLine)>> LineUpdates { get; }
  }
}
