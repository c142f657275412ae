// Stand-in for the vendor platform's RdTextChange: one change of a text: at an offset, the old
// text replaced by the new one, and the length of the whole text after it.
namespace JetBrains.Rd.Text
{
  public sealed class RdTextChange
  {
    public RdTextChange(RdTextChangeKind kind, int startOffset, string old, string @new, int fullTextLength)
    {
      Kind = kind;
      StartOffset = startOffset;
      Old = old;
      New = @new;
      FullTextLength = fullTextLength;
    }

    public RdTextChangeKind Kind { get; }
    public int StartOffset { get; }
    public string Old { get; }
    public string New { get; }
    public int FullTextLength { get; }

    /// <summary>The text after this change is applied to the given one.</summary>
    public string ApplyTo(string text) =>
      Kind == RdTextChangeKind.Reset ? New : text.Substring(0, StartOffset) + New + text.Substring(StartOffset + Old.Length);

    public override string ToString() => $"{Kind} at {StartOffset}: '{Old}' -> '{New}' ({FullTextLength})";
  }
}
