/*
 * Fixed 24-byte record for a sequence point. It holds a document id in the first 8 bytes and a
 * document position in the 16 bytes after it, and both are folded into the hash.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct SequencePoint
  {
    public const int Size = 24;

    [FieldOffset(0)]
    public readonly DocumentId DocumentId;
    [FieldOffset(8)]
    public readonly DocumentPosition DocumentPosition;

    /// <summary>
    /// Parameters come position first, which is the opposite of the layout order.
    /// </summary>
    public SequencePoint(DocumentPosition documentPosition, DocumentId documentId)
    {
      DocumentPosition = documentPosition;
      DocumentId = documentId;
    }

    public override int GetHashCode()
    {
      return HashEx.AddHash(DocumentPosition.GetHashCode(), DocumentId.GetHashCode());
    }
  }
}
