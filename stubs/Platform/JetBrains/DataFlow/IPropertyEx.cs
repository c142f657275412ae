// Stand-in for the vendor platform's IPropertyEx: a data-flow property of the value that the function
// makes of another's, made again at each of its changes while the lifetime lasts.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class IPropertyEx
  {
    public static IProperty<TResult> Select<T, TResult>(IProperty<T> source, Lifetime lifetime, string id, Func<Lifetime, T, TResult> select)
    {
      var result = new Property<TResult>(lifetime, id);
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) result.Value = select(lifetime, args.New);
      });
      return result;
    }
  }
}
