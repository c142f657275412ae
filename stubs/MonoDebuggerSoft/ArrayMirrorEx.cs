// Stand-in for what the IDE's build of the soft-debugger client library adds to the library as
// Debian ships it: an array's lengths and lower bounds, one per dimension (its indexer over one
// index per dimension is added by the build step, Build/RunCallbacksOnThreadPool.cs).
using System.Linq;

namespace Mono.Debugger.Soft
{
  public static class ArrayMirrorEx
  {
    extension(ArrayMirror array)
    {
      /// <summary>The length of each dimension.</summary>
      public int[] GetLengths() => Enumerable.Range(0, array.Rank).Select(array.GetLength).ToArray();

      /// <summary>The lower bound of each dimension.</summary>
      public int[] GetLowerBounds() => Enumerable.Range(0, array.Rank).Select(array.GetLowerBound).ToArray();
    }
  }
}
