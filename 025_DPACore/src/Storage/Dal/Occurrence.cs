/*
 * Fixed 16-byte record that pairs a session id at offset 0 with a long total amount at offset 8;
 * both values are hashed together.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct Occurrence
  {
    public const int Size = 16;

    [FieldOffset(0)]
    public readonly SessionId SessionId;
    [FieldOffset(8)]
    public readonly long TotalAmount;

    public Occurrence(SessionId sessionId, long totalAmount)
    {
      SessionId = sessionId;
      TotalAmount = totalAmount;
    }

    public override int GetHashCode()
    {
      return HashEx.AddHash(SessionId.GetHashCode(), TotalAmount.GetHashCode());
    }
  }
}
