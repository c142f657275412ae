// Stand-in for the vendor platform's helpers of the protocol's stack-trace highlighters: whether a
// highlighter the IDE sent back is the one of a range. The registry's text attribute keys carry no
// id here, so the highlighter is matched by its range.
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public static class StackTraceHighlighterEx
  {
    public static bool Matches(this StackTraceHighlighter highlighter, string attributeId, TextRange range) =>
      highlighter.Start == range.StartOffset && highlighter.End == range.EndOffset;
  }
}
