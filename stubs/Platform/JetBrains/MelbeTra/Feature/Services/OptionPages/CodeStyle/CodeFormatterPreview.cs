// Stand-in for the vendor platform's CodeFormatterPreview: what a code style entry shows as its
// preview: the preview's text.
namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public class CodeFormatterPreview
  {
    public CodeFormatterPreview(string text) { Text = text; }

    public string Text { get; }
  }
}
