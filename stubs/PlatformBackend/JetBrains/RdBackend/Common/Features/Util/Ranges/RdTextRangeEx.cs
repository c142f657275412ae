// Stand-in for the vendor platform's helpers between text ranges and the protocol's.
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Util.Ranges
{
  public static class RdTextRangeEx
  {
    public static RdTextRange ToRdTextRange(this TextRange range) => new RdTextRange(range.StartOffset, range.EndOffset);
    public static TextRange ToTextRange(this RdTextRange range) => new TextRange(range.StartOffset, range.EndOffset);
  }
}
