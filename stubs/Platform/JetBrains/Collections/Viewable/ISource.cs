// Stand-in for the vendor platform's ISource: something that can be listened to for a lifetime.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public interface ISource<out T>
  {
    void Advise(Lifetime lifetime, Action<T> handler);
  }
}
