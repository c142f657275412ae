// Stand-in for the vendor platform's Interruption: whether the work of the current thread is to stop
// (its activity's lifetime ended or a source of its interruption set fired); CheckAndThrow stops it.
using System;

namespace JetBrains.Application.Interruption
{
  public sealed class Interruption
  {
    [ThreadStatic] private static Interruption ourCurrent;
    private static readonly Interruption ourNone = new Interruption(() => false);
    private readonly Func<bool> myIsInterrupted;

    private Interruption(Func<bool> isInterrupted) { myIsInterrupted = isInterrupted; }

    public static Interruption Current => ourCurrent ?? ourNone;

    public void CheckAndThrow()
    {
      if (myIsInterrupted()) throw new OperationCanceledException();
    }

    /// <summary>Makes the check the current thread's until the cookie is disposed.</summary>
    public static IDisposable Use(Func<bool> isInterrupted)
    {
      var previous = ourCurrent;
      ourCurrent = new Interruption(isInterrupted);
      return new Cookie(() => ourCurrent = previous);
    }

    private sealed class Cookie : IDisposable
    {
      private readonly Action myDispose;
      public Cookie(Action dispose) { myDispose = dispose; }
      public void Dispose() => myDispose();
    }
  }
}
