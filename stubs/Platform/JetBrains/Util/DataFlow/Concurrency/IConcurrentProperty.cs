// Stand-in for the vendor platform's IConcurrentProperty: a value that any thread may read and
// change, and whose changes can be watched.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Util.DataFlow.Concurrency
{
  public interface IConcurrentProperty<T>
  {
    T Value { get; }

    /// <summary>Calls the handler with the current value, then with each new one, for the lifetime.</summary>
    void View(Lifetime lifetime, Action<T> handler);
  }
}
