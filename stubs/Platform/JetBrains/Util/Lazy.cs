// Stand-in for the vendor platform's Lazy helper: makes a System.Lazy from a factory or a value.
using System;

namespace JetBrains.Util
{
  public static class Lazy
  {
    public static Lazy<T> Of<T>(Func<T> factory, bool assumeThreadSafe = false) =>
      new Lazy<T>(factory, assumeThreadSafe ? System.Threading.LazyThreadSafetyMode.PublicationOnly : System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>A lazy of a value there is already.</summary>
    public static Lazy<T> Of<T>(T value) => new Lazy<T>(() => value, System.Threading.LazyThreadSafetyMode.PublicationOnly);
  }
}
