// Stand-in for the vendor platform's IViewableSet: a set whose changes can be advised.
// Advising it reports every present item as added first.
using System.Collections.Generic;

namespace JetBrains.Collections.Viewable
{
  public interface IViewableSet<T> : ICollection<T>, ISource<SetEvent<T>>
  {
  }
}
