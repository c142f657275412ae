// Stand-in for the vendor platform's RiderRichTextBlockFormatter: wraps a text's lines at a width
// (at the last blank before it, else within a word) and keeps at most a number of lines.
using System.Collections.Generic;
using JetBrains.UI.RichText;

namespace JetBrains.RdBackend.Common.Features.Completion.SummaryInfo
{
  public static class RiderRichTextBlockFormatter
  {
    public static RichTextBlock Format(RichText text, int maxLineWidth, int maxLineNumber) =>
      Format(new RichTextBlock(text), maxLineWidth, maxLineNumber);

    public static RichTextBlock Format(RichTextBlock block, int maxLineWidth, int maxLineNumber)
    {
      var result = new RichTextBlock();
      foreach (var line in block.Lines)
      {
        var rest = line;
        do
        {
          if (result.Lines.Count >= maxLineNumber) return result;
          var cut = rest.Length <= maxLineWidth ? rest.Length : rest.LastIndexOf(' ', maxLineWidth);
          if (cut <= 0) cut = System.Math.Min(maxLineWidth, rest.Length);
          result.Lines.Add(rest.Substring(0, cut));
          rest = rest.Substring(cut).TrimStart(' ');
        } while (rest.Length > 0);
      }

      return result;
    }
  }
}
