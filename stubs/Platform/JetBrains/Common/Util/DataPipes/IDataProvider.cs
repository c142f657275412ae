// Stand-in for the vendor platform's IDataProvider: a data pipe, a value that changes over time
// and that other pipes are computed from.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataProvider<T>
  {
    ValueWithConsistencyState<T> Current { get; }

    /// <summary>Calls the handler with the current state and with each later one, while the lifetime lasts.</summary>
    void Advise(Lifetime lifetime, Action<ValueWithConsistencyState<T>> handler);
  }
}
