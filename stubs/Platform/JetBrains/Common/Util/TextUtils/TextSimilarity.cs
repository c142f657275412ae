// Stand-in for the vendor platform's TextSimilarity: how alike two texts are, from 0 (nothing in
// common) to 1 (the same), by the edit distance between them relative to the longer one.
using System;

namespace JetBrains.Common.Util.TextUtils
{
  public static class TextSimilarity
  {
    public static double Compare(string left, string right)
    {
      left ??= string.Empty;
      right ??= string.Empty;
      var length = Math.Max(left.Length, right.Length);
      if (length == 0) return 1;
      var previous = new int[right.Length + 1];
      var current = new int[right.Length + 1];
      for (var j = 0; j <= right.Length; j++) previous[j] = j;
      for (var i = 1; i <= left.Length; i++)
      {
        current[0] = i;
        for (var j = 1; j <= right.Length; j++)
          current[j] = Math.Min(Math.Min(current[j - 1], previous[j]) + 1, previous[j - 1] + (left[i - 1] == right[j - 1] ? 0 : 1));
        (previous, current) = (current, previous);
      }
      return 1 - (double)previous[right.Length] / length;
    }
  }
}
