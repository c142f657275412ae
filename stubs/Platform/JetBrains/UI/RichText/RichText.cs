// Stand-in for the vendor platform's RichText: a text with parts in their own styles (the plain
// text here).
namespace JetBrains.UI.RichText
{
  public class RichText
  {
    public RichText(string text = "") { Text = text ?? ""; }

    /// <summary>A new empty text (texts are appended to, so each is its own).</summary>
    public static RichText Empty => new RichText();

    public string Text { get; private set; }

    public RichText Append(string text)
    {
      Text += text;
      return this;
    }

    public static implicit operator RichText(string text) => new RichText(text);
    public override string ToString() => Text;
  }
}
