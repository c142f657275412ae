// Stand-in for the vendor platform's CodeContextHelper: the code of a range of a file that the AI
// assistant's chat is given, with the options' marks around the range: the lines that hold the range,
// or the whole file.
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  public static class CodeContextHelper
  {
    public static ChatCodeDescription CalculateChatCodeDescription(IFile file, TextRange range, CodeProviderOptions options, bool wholeFile)
    {
      var text = file?.GetSourceFile()?.Document.GetText();
      if (text == null || range.StartOffset < 0 || range.EndOffset > text.Length || range.EndOffset < range.StartOffset) return null;
      var from = wholeFile ? 0 : text.LastIndexOf('\n', System.Math.Max(range.StartOffset - 1, 0)) + 1;
      if (range.StartOffset == 0) from = 0;
      var lineEnd = text.IndexOf('\n', range.EndOffset);
      var to = wholeFile || lineEnd < 0 ? text.Length : lineEnd;
      return new ChatCodeDescription(text.Substring(from, range.StartOffset - from) + options.StartSnippetMark +
        text.Substring(range.StartOffset, range.Length) + options.EndSnippetMark + text.Substring(range.EndOffset, to - range.EndOffset));
    }
  }
}
