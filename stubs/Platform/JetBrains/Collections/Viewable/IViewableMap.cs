// Stand-in for the vendor platform's IViewableMap: a dictionary whose changes can be advised.
// Advising it reports every present entry as added first.
using System.Collections.Generic;

namespace JetBrains.Collections.Viewable
{
  public interface IViewableMap<TK, TV> : IDictionary<TK, TV>, ISource<MapEvent<TK, TV>>
  {
    /// <summary>The changes from now on, without the entries already present.</summary>
    ISource<MapEvent<TK, TV>> Change { get; }
  }
}
