// Stand-in for the vendor platform's TextRangeBreakpoint: a breakpoint on a range of a line, with the
// text it shows.
using JetBrains.MelbeTra.Feature.Services.Debugger;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.Debugger
{
  public class TextRangeBreakpoint : IBreakpoint
  {
    public TextRangeBreakpoint(int startOffset, int endOffset, string text)
    {
      StartOffset = startOffset;
      EndOffset = endOffset;
      Text = text;
    }

    public int StartOffset { get; }
    public int EndOffset { get; }
    public string Text { get; }
  }
}
