// Stand-in for the vendor platform's DocumentRange: a range of a document.
using System;
using JetBrains.Util;

namespace JetBrains.DocumentModel
{
  public readonly struct DocumentRange : IEquatable<DocumentRange>
  {
    public static readonly DocumentRange InvalidRange = new DocumentRange(null, TextRange.InvalidRange);

    public DocumentRange(IDocument document, TextRange range)
    {
      Document = document;
      TextRange = range;
    }

    /// <summary>The empty range at the offset.</summary>
    public DocumentRange(IDocument document, int offset) : this(document, new TextRange(offset, offset)) { }
    public DocumentRange(DocumentOffset offset) : this(offset, offset) { }
    public DocumentRange(DocumentOffset start, DocumentOffset end) : this(start.Document, new TextRange(start.Offset, end.Offset)) { }
    public DocumentRange(ref readonly DocumentOffset start, ref readonly DocumentOffset end) : this(start.Document, new TextRange(start.Offset, end.Offset)) { }

    public IDocument Document { get; }
    public TextRange TextRange { get; }
    public DocumentOffset StartOffset => new DocumentOffset(Document, TextRange.StartOffset);
    public DocumentOffset EndOffset => new DocumentOffset(Document, TextRange.EndOffset);
    public int Length => TextRange.Length;
    public bool IsValid() => Document != null && TextRange.IsValid;
    public void AssertValid() => JetBrains.Diagnostics.Assertion.Assert(IsValid(), "The document range is not valid");
    public bool IsEmpty => TextRange.IsEmpty;
    public DocumentRange SetStartTo(DocumentOffset start) => new DocumentRange(Document, new TextRange(start.Offset, TextRange.EndOffset));
    /// <summary>The range with its start moved left by the delta (right, for a negative one).</summary>
    public DocumentRange Shift(int delta) => new DocumentRange(Document, new TextRange(TextRange.StartOffset + delta, TextRange.EndOffset + delta));
    public DocumentRange ExtendLeft(int delta) => new DocumentRange(Document, new TextRange(TextRange.StartOffset - delta, TextRange.EndOffset));
    public DocumentRange TrimLeft(int delta) => ExtendLeft(-delta);
    public DocumentRange SetStartTo(int start) => new DocumentRange(Document, new TextRange(start, TextRange.EndOffset));
    public string GetText() => Document.GetText().Substring(TextRange.StartOffset, TextRange.Length);
    /// <summary>Whether the range lies inside the other one, of the same document.</summary>
    public bool ContainedIn(ref DocumentRange range) => range.Contains(this);
    public bool Contains(ref readonly DocumentRange range) => Contains(range);
    public bool Contains(DocumentRange range) => Document == range.Document && TextRange.Contains(range.TextRange);
    public bool Equals(DocumentRange other) => Document == other.Document && TextRange.Equals(other.TextRange);
    public override bool Equals(object obj) => obj is DocumentRange other && Equals(other);
    public override int GetHashCode() => TextRange.GetHashCode();
    public override string ToString() => $"{TextRange} in {Document?.Moniker}";
  }
}
