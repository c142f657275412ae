// Stand-in for the vendor platform's helpers of options pages' words: the words of a tree of items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.UI.Options
{
  public static class OptionsPageKeywordEx
  {
    /// <summary>A word for each item, by its title, with the words of the items below it.</summary>
    public static IEnumerable<OptionsPageKeyword> GetTreeKeywords<T>(this IEnumerable<T> items, Func<T, string> title, Func<T, IEnumerable<T>> children) =>
      items.Select(item => (OptionsPageKeyword)new TreeItemOptionsPageKeyword(title(item), GetTreeKeywords(children(item), title, children))).ToList();
  }
}
