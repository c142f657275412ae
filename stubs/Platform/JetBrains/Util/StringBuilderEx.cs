// Stand-in for the vendor platform's StringBuilder helpers.
using System;
using System.Collections.Generic;
using System.Text;

namespace JetBrains.Util
{
  public static class StringBuilderEx
  {
    /// <summary>Appends the items, each turned to text by the selector, with the delimiter between them.</summary>
    public static bool IsEmpty(this System.Text.StringBuilder builder) => builder.Length == 0;

    public static StringBuilder AppendDelimited<T>(this StringBuilder builder, IEnumerable<T> items, Func<T, string> selector, string delimiter)
    {
      var first = true;
      foreach (var item in items)
      {
        if (!first) builder.Append(delimiter);
        builder.Append(selector(item));
        first = false;
      }

      return builder;
    }

    public static StringBuilder AppendDelimited<T>(this StringBuilder builder, IEnumerable<T> items, string delimiter) =>
      builder.AppendDelimited(items, item => item?.ToString(), delimiter);
  }
}
