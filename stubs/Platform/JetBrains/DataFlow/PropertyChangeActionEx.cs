// Stand-in for the vendor platform's helper that runs an action at each change of a data-flow
// property that carries a new value.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyChangeActionEx
  {
    public static void Advise_HasNew<T>(this ISource<PropertyChangedEventArgs<T>> change, Lifetime lifetime, Action handler) =>
      change.Advise(lifetime, args =>
      {
        if (args.HasNew) handler();
      });
  }
}
