// Stand-in for the vendor platform's TextPart: a part of a text: its kind, its text and its first and last index (both in it).

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine
{
  public sealed class TextPart
  {
    public TextPart(TextPartType type, string text, int start)
    {
      Type = type;
      Text = text;
      Start = start;
    }

    public TextPartType Type { get; }
    public string Text { get; }
    public int Start { get; }
    /// <summary>The index of the part's last character.</summary>
    public int End => Start + Text.Length - 1;
  }
}
