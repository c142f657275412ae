// Stand-in for the vendor platform's data pipe that holds a value of its own: setting the value
// passes it on to those who listen.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public class DataProvider<T> : IDataController<T>
  {
    private readonly Signal<ValueWithConsistencyState<T>> myChanged = new Signal<ValueWithConsistencyState<T>>();
    private readonly object myLock = new object();

    public ValueWithConsistencyState<T> Current { get; private set; }

    public T Value
    {
      get => Current.Value;
      set => Set(new ValueWithConsistencyState<T>(value));
    }

    public void Set(ValueWithConsistencyState<T> state)
    {
      lock (myLock)
      {
        Current = state;
        myChanged.Fire(state);
      }
    }

    public void Advise(Lifetime lifetime, Action<ValueWithConsistencyState<T>> handler)
    {
      lock (myLock)
      {
        myChanged.Advise(lifetime, handler);
        if (Current.HasValue) handler(Current);
      }
    }

    public override string ToString() => Current.ToString();
  }
}
