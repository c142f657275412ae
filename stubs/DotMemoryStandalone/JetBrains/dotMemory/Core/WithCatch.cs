// Stand-in for the memory profiler's standalone application: a value handed on with what to do
// with an exception that its handling throws.
using System;

namespace JetBrains.dotMemory.Core
{
  public class WithCatch<T>
  {
    public WithCatch(T value, Action<Exception> onException)
    {
      Value = value;
      OnException = onException;
    }

    public T Value { get; }
    public Action<Exception> OnException { get; }
  }
}
