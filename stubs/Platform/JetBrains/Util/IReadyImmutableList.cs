// Stand-in for the vendor platform's IReadyImmutableList: an immutable list whose items are all
// created.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public interface IReadyImmutableList<out T> : IReadOnlyList<T>
  {
  }
}
