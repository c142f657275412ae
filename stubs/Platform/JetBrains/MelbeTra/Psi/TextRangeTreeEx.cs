// Stand-in for the vendor platform's conversion of a text range to the same range of a tree's text.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi
{
  public static class TextRangeTreeEx
  {
    public static TreeTextRange ToTreeTextRange(this TextRange range) =>
      new TreeTextRange(new TreeOffset(range.StartOffset), new TreeOffset(range.EndOffset));
  }
}
