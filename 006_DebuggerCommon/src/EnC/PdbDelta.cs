/*
 * Pairs a PDB delta's bytes with its update method ints as one read-only value.
 */
using JetBrains.Annotations;

namespace Debugger.Common.EnC
{
  public struct PdbDelta
  {
    [NotNull]
    public byte[] Pdb { get; }
    
    [NotNull]
    public int[] UpdateMethods { get; }

    public PdbDelta([NotNull] byte[] pdb, [NotNull] int[] updateMethods)
    {
      // Both arrays are kept by reference, so later changes by the caller show through.
      Pdb = pdb;
      UpdateMethods = updateMethods;
    }
  }
}
