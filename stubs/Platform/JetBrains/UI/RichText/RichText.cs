// Stand-in for the vendor platform's RichText: a text with parts in their own styles (the plain
// text here).
namespace JetBrains.UI.RichText
{
  public class RichText
  {
    public RichText(string text = "") { Text = text ?? ""; }

    public string Text { get; private set; }

    public RichText Append(string text)
    {
      Text += text;
      return this;
    }

    public static implicit operator RichText(string text) => new RichText(text);

    /// <summary>The text of a format with its arguments put in.</summary>
    public static RichText Format(string format, params object[] args) => new RichText(string.Format(format, args));
    public override string ToString() => Text;
  }
}
