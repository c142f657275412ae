// Stand-in for the vendor platform's TextRange: a range of offsets in a text, from its start up to
// (not including) its end.
using System;

namespace JetBrains.Util
{
  public readonly struct TextRange : IEquatable<TextRange>
  {
    public static readonly TextRange InvalidRange = new TextRange(-1, -1);

    public TextRange(int startOffset, int endOffset)
    {
      StartOffset = startOffset;
      EndOffset = endOffset;
    }

    public TextRange(int offset) : this(offset, offset) { }
    public void Deconstruct(out int startOffset, out int endOffset) { startOffset = StartOffset; endOffset = EndOffset; }

    public int StartOffset { get; }
    public int EndOffset { get; }
    public int Length => EndOffset - StartOffset;
    public bool IsValid => StartOffset >= 0 && EndOffset >= StartOffset;
    public bool IsNormalized => StartOffset <= EndOffset;
    public static TextRange FromLength(int startOffset, int length) => new TextRange(startOffset, startOffset + length);
    public bool IsEmpty => Length == 0;
    public bool Contains(TextRange range) => StartOffset <= range.StartOffset && range.EndOffset <= EndOffset;
    public bool Contains(int offset) => StartOffset <= offset && offset <= EndOffset;
    public bool IntersectsOrContacts(TextRange range) => StartOffset <= range.EndOffset && range.StartOffset <= EndOffset;
    public bool Contains(ref TextRange range) => Contains(range);
    public bool IntersectsOrContacts(ref TextRange range) => IntersectsOrContacts(range);
    /// <summary>The range that both ranges hold; an empty range where they do not meet.</summary>
    public TextRange Intersect(ref TextRange range) =>
      IntersectsOrContacts(range) ? new TextRange(System.Math.Max(StartOffset, range.StartOffset), System.Math.Min(EndOffset, range.EndOffset)) : new TextRange(StartOffset, StartOffset);
    public TextRange Shift(int delta) => new TextRange(StartOffset + delta, EndOffset + delta);
    public bool Equals(TextRange other) => StartOffset == other.StartOffset && EndOffset == other.EndOffset;
    public override bool Equals(object obj) => obj is TextRange other && Equals(other);
    public override int GetHashCode() => StartOffset * 397 ^ EndOffset;
    public static bool operator ==(TextRange left, TextRange right) => left.Equals(right);
    public static bool operator !=(TextRange left, TextRange right) => !left.Equals(right);
    public override string ToString() => $"({StartOffset}:{EndOffset})";
  }
}
