using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Rider.PMC.Plugin.NuGet
{
  /// <summary>
  /// Keeps the first item of each key, in the order of the sequence.
  /// </summary>
  public static class DistinctExtensions
  {
    public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
      source.DistinctBy(keySelector);
  }
}
