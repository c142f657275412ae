// Stand-in for NuGet's EnumerableExtensions: helpers of sequences.
using System.Collections.Generic;
using System.Linq;

namespace NuGet
{
  public static class EnumerableExtensions
  {
    /// <summary>Whether the sequence is null or has no items.</summary>
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
  }
}
