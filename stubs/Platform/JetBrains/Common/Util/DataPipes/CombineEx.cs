// Stand-in for the vendor platform's data pipes: CombineEx, pipes of the last values of several
// sources, from when each has one.
using System;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Common.Util.DataPipes
{
  public static class CombineEx
  {
    public static IDataProvider<Pair<T1, T2>> Combine<T1, T2>(IDataProvider<T1> first, IDataProvider<T2> second) =>
      first.Combine(second, (a, b) => new Pair<T1, T2>(a, b));

    public static IDataProvider<T> Combine<T>(IDataProvider<T>[] sources, Func<T[], T> combine)
    {
      var result = new DataProvider<T>();
      void Update()
      {
        if (sources.All(source => source.HasValue)) result.Value = combine(sources.Select(source => source.Value).ToArray());
      }
      foreach (var source in sources) source.Subscribe(Lifetime.Eternal, _ => Update());
      return result;
    }
  }
}
