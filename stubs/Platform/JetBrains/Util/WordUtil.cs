// Stand-in for the vendor platform's WordUtil: the run of characters around an offset of a text.
using System;
using JetBrains.Text;

namespace JetBrains.Util
{
  public static class WordUtil
  {
    /// <summary>The range of the characters that the predicate accepts, before and from the offset.</summary>
    public static TextRange FindRange(IBuffer buffer, int offset, Func<char, bool> predicate)
    {
      var text = buffer.GetText();
      offset = Math.Clamp(offset, 0, text.Length);
      var start = offset;
      while (start > 0 && predicate(text[start - 1])) start--;
      var end = offset;
      while (end < text.Length && predicate(text[end])) end++;
      return new TextRange(start, end);
    }
  }
}
