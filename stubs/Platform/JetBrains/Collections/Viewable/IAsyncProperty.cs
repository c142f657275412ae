// Stand-in for the vendor platform's IAsyncProperty: a property that may be set and read from any
// thread; its handlers run on the scheduler they are advised on.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public interface IAsyncProperty<T>
  {
    T Value { get; set; }
    bool HasValue { get; }
    void AdviseOn(Lifetime lifetime, IScheduler scheduler, Action<T> handler);
  }
}
