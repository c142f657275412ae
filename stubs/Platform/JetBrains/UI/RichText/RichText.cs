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

    public static implicit operator RichText(string text) => new RichText(text);

    /// <summary>The text of a format with its arguments put in.</summary>
    public static RichText Format(string format, params object[] args) => new RichText(string.Format(format, args));
    public override string ToString() => Text;
    /// <summary>The text; with formatting asked for, the same (a plain text has none to show).</summary>
    public string ToString(bool withFormatting) => Text;
  }
}
