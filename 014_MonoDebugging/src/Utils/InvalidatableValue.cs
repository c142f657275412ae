using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Utils
{
  /// <summary>
  /// A value computed on first read and kept while the debuggee has not run since; after the
  /// debuggee's timestamp moves on, the next read computes it again.
  /// </summary>
  public class InvalidatableValue<T> : IInvalidatableValue<T>
  {
    private readonly IDebuggeeTimeStamp myTimeStamp;
    private readonly Func<T> myFactory;
    private readonly object myLock = new();
    private T myValue;
    private int myStamp = int.MinValue;

    public InvalidatableValue([NotNull] IDebuggeeTimeStamp timeStamp, [NotNull] Func<T> factory)
    {
      myTimeStamp = timeStamp;
      myFactory = factory;
    }

    public T Value
    {
      get
      {
        lock (myLock)
        {
          if (IsValid()) return myValue;
          var stamp = myTimeStamp.DebuggeeTimestamp;
          myValue = myFactory();
          myStamp = stamp;
          return myValue;
        }
      }
    }

    public bool IsValid() => myStamp == myTimeStamp.DebuggeeTimestamp;

    public void Reset()
    {
      lock (myLock)
      {
        myStamp = int.MinValue;
        myValue = default;
      }
    }
  }
}
