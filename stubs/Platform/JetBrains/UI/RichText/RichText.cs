// Stand-in for the vendor platform's RichText: a text with parts in their own styles.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.UI.RichText
{
  public class RichText
  {
    private readonly List<(string Text, TextStyle Style)> myParts = new List<(string, TextStyle)>();

    public RichText(string text = "") : this(text, TextStyle.Default) { }

    public RichText(string text, TextStyle style)
    {
      Text = text ?? "";
      if (Text.Length > 0) myParts.Add((Text, style));
    }

    /// <summary>The parts of the text, each with its style.</summary>
    public IReadOnlyList<(string Text, TextStyle Style)> Parts => myParts;

    public RichText Append(string text, TextStyle style)
    {
      Text += text;
      myParts.Add((text, style));
      return this;
    }

    /// <summary>Gives the whole text the style.</summary>
    public void SetStyle(TextStyle style)
    {
      var parts = myParts.Select(part => (part.Text, style)).ToList();
      myParts.Clear();
      myParts.AddRange(parts);
    }

    /// <summary>Gives the whole text the foreground color.</summary>
    public void SetForeColor(JetBrains.Util.Media.JetRgbaColor color) => SetStyle(TextStyle.FromForeColor(color));

    /// <summary>A new empty text (texts are appended to, so each is its own).</summary>
    public static RichText Empty => new RichText();

    public string Text { get; private set; }

    public RichText Append(string text) => Append(text, TextStyle.Default);

    /// <summary>Appends the parts of another text, each in its own style.</summary>
    public RichText Append(RichText text)
    {
      foreach (var part in text.Parts.ToList()) Append(part.Text, part.Style);
      return this;
    }

    public bool IsEmpty => Text.Length == 0;
    public int Length => Text.Length;

    /// <summary>Puts the text in at the offset of this text (in the part that holds the offset).</summary>
    public RichText Insert(int offset, RichText text)
    {
      var parts = new List<(string Text, TextStyle Style)>();
      var position = 0;
      var inserted = false;
      foreach (var part in myParts)
      {
        if (!inserted && offset <= position + part.Text.Length)
        {
          var cut = offset - position;
          if (cut > 0) parts.Add((part.Text.Substring(0, cut), part.Style));
          parts.AddRange(text.Parts);
          if (cut < part.Text.Length) parts.Add((part.Text.Substring(cut), part.Style));
          inserted = true;
        }
        else parts.Add(part);
        position += part.Text.Length;
      }
      if (!inserted) parts.AddRange(text.Parts);
      myParts.Clear();
      myParts.AddRange(parts);
      Text = string.Concat(parts.ConvertAll(part => part.Text));
      return this;
    }

    /// <summary>Puts the text before this text.</summary>
    public RichText Prepend(string text) => Insert(0, new RichText(text));

    /// <summary>A copy of the text with its line breaks as the new line given (its paragraphs made one, if asked).</summary>
    public RichText PrepareText(bool flattenParagraphs, string newLine)
    {
      var copy = new RichText();
      foreach (var part in myParts)
        copy.Append(flattenParagraphs ? part.Text.Replace("\r\n", newLine).Replace("\n", newLine) : part.Text, part.Style);
      return copy;
    }

    public static implicit operator RichText(string text) => new RichText(text);

    /// <summary>The parts of the first text followed by those of the second.</summary>
    public static RichText operator +(RichText left, RichText right) => new RichText().Append(left).Append(right);

    /// <summary>The text of a format with its arguments put in.</summary>
    public static RichText Format(string format, params object[] args) => new RichText(string.Format(format, args));
    public override string ToString() => Text;
    /// <summary>The text; with formatting asked for, the same (a plain text has none to show).</summary>
    public string ToString(bool withFormatting) => Text;
  }
}
