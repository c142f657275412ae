// Stand-in for the vendor platform's IViewableList: a list whose changes can be advised.
// Advising it reports every present item as added first.
using System.Collections.Generic;

namespace JetBrains.Collections.Viewable
{
  public interface IViewableList<T> : IList<T>, ISource<ListEvent<T>>
  {
    /// <summary>The list's changes, as a source of their own.</summary>
    ISource<ListEvent<T>> Change => this;
  }
}
