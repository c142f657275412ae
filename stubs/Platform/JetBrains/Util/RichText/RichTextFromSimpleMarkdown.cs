// Stand-in for the vendor platform's RichTextFromSimpleMarkdown: a text in simple markdown as a rich
// text (kept as it is: the IDE renders its markdown).
namespace JetBrains.Util.RichText
{
  public static class RichTextFromSimpleMarkdown
  {
    public static JetBrains.UI.RichText.RichText Convert(string markdown) => new JetBrains.UI.RichText.RichText(markdown);
  }
}
