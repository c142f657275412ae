// Stand-in for the vendor platform's composition of data-flow properties: a property of the value
// that the function makes of theirs, made again at each change of one of them.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyComposeEx
  {
    public static IProperty<TResult> Compose<T, TResult>(this IEnumerable<IProperty<T>> properties, Lifetime lifetime, Func<T[], TResult> compose)
    {
      var sources = properties.ToArray();
      var result = new Property<TResult>(lifetime, "Composed");
      foreach (var source in sources)
        source.Change.Advise(lifetime, _ => result.Value = compose(sources.Select(s => s.Value).ToArray()));
      return result;
    }
  }
}
