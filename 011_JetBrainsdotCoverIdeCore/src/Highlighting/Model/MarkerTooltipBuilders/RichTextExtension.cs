using JetBrains.UI.RichText;
using JetBrains.Util.Media;

namespace JetBrains.dotCover.Ide.Core.Highlighting.Model.MarkerTooltipBuilders
{
  public static class RichTextExtension
  {
    /// <summary>
    /// The format filled with the arguments, as rich text whose parts between pairs of ** are bold.
    /// </summary>
    public static RichText FromMarkdown(string format, params object[] args)
    {
      var parts = string.Format(format, args).Split("**");
      var text = new RichText();
      for (var i = 0; i < parts.Length; i++)
        text.Append(parts[i], i % 2 == 1 ? new TextStyle(JetFontStyles.Bold) : TextStyle.Default);
      return text;
    }
  }
}
