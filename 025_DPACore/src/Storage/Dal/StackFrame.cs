/*
 * Fixed 20-byte stack frame record: method id at 0, sequence point id at 8, and a 4-byte IL offset
 * at 16 that ends exactly at Size.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct StackFrame
  {
    public const int Size = 20;
    [FieldOffset(0)]
    public readonly MethodId MethodId;
    [FieldOffset(8)]
    public readonly SequencePointId SequencePointId;
    [FieldOffset(16)]
    public readonly int IlOffset;

    public StackFrame(MethodId methodId, SequencePointId sequencePointId, int ilOffset)
    {
      MethodId = methodId;
      SequencePointId = sequencePointId;
      IlOffset = ilOffset;
    }

    public override int GetHashCode()
    {
      // IlOffset is left out of the hash, so frames that differ only in IL offset share a hash
      // code.
      return HashEx.AddHash(MethodId.GetHashCode(), SequencePointId.GetHashCode());
    }
  }
}
