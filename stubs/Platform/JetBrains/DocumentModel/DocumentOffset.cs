// Stand-in for the vendor platform's DocumentOffset: an offset in a document.
using System;

namespace JetBrains.DocumentModel
{
  public readonly struct DocumentOffset : IEquatable<DocumentOffset>
  {
    public DocumentOffset(IDocument document, int offset)
    {
      Document = document;
      Offset = offset;
    }

    /// <summary>An offset in no document.</summary>
    public static readonly DocumentOffset InvalidOffset = new DocumentOffset(null, -1);

    public IDocument Document { get; }
    public int Offset { get; }
    public bool IsValid() => Document != null && Offset >= 0;
    /// <summary>The line and column of the offset in its document.</summary>
    public DocumentCoords ToDocumentCoords() => Document.GetCoordsByOffset(Offset);
    public JetBrains.TextControl.DocOffset DocOffset() => new JetBrains.TextControl.DocOffset(Offset);
    public bool Equals(DocumentOffset other) => Document == other.Document && Offset == other.Offset;
    public override bool Equals(object obj) => obj is DocumentOffset other && Equals(other);
    public override int GetHashCode() => Offset;
    public static int operator -(DocumentOffset left, DocumentOffset right) => left.Offset - right.Offset;
    public static DocumentOffset operator +(DocumentOffset offset, int delta) => new DocumentOffset(offset.Document, offset.Offset + delta);
    public static bool operator <(DocumentOffset left, DocumentOffset right) => left.Offset < right.Offset;
    public static bool operator >(DocumentOffset left, DocumentOffset right) => left.Offset > right.Offset;
    public static bool operator ==(DocumentOffset left, DocumentOffset right) => left.Equals(right);
    public static bool operator !=(DocumentOffset left, DocumentOffset right) => !left.Equals(right);
    public override string ToString() => $"{Offset} in {Document?.Moniker}";
  }
}
