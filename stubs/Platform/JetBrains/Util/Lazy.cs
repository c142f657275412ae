// Stand-in for the vendor platform's Lazy helpers.
using System;
using System.Threading;

namespace JetBrains.Util
{
  public static class Lazy
  {
    public static Lazy<T> Of<T>(Func<T> factory, bool assumeThreadSafe) =>
      new Lazy<T>(factory, assumeThreadSafe ? LazyThreadSafetyMode.PublicationOnly : LazyThreadSafetyMode.ExecutionAndPublication);
  }
}
