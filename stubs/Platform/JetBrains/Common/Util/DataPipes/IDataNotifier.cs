// Stand-in for the vendor platform's data pipes: IDataNotifier, tells its subscribers the current value and each change.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataNotifier<out T>
  {
    void Subscribe(Lifetime lifetime, Action<T> handler);
  }
}
