// Stand-in for the vendor platform's helpers of sources without a value.
using System;
using JetBrains.Core;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public static class SourceEx
  {
    public static void Advise(this ISource<Unit> source, Lifetime lifetime, Action handler) => source.Advise(lifetime, _ => handler());
  }
}
