// Stand-in for the vendor platform's Disposable: a disposable that runs an action when disposed
// (once).
using System;
using System.Threading;

namespace JetBrains.DataFlow
{
  public static class Disposable
  {
    public static IDisposable CreateAction(Action action) => new ActionDisposable(action);

    private sealed class ActionDisposable : IDisposable
    {
      private Action myAction;

      public ActionDisposable(Action action) { myAction = action; }

      public void Dispose() => Interlocked.Exchange(ref myAction, null)?.Invoke();
    }
  }
}
