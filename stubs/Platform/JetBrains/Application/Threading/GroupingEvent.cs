// Stand-in for the vendor platform's GroupingEvent: its firings within a span run its action once,
// on the main thread, when the span has passed since the first of them, and fire its outgoing
// signal.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public sealed class GroupingEvent
  {
    private readonly Lifetime myLifetime;
    private readonly string myName;
    private readonly TimeSpan mySpan;
    private readonly IShellLocks myLocks;
    private readonly Action myAction;
    private bool myPending;

    /// <summary>Fires once for the firings of each span, after the action.</summary>
    public JetBrains.Collections.Viewable.ISignal<JetBrains.Core.Unit> Outgoing { get; } = new JetBrains.Collections.Viewable.Signal<JetBrains.Core.Unit>();

    public GroupingEvent(Lifetime lifetime, string name, TimeSpan span, IShellLocks locks, Action action)
    {
      myLifetime = lifetime;
      myName = name;
      mySpan = span;
      myLocks = locks;
      myAction = action;
    }

    public void FireIncoming()
    {
      lock (this)
      {
        if (myPending) return;
        myPending = true;
      }
      Task.Delay(mySpan).ContinueWith(_ => myLocks.ReentrancyGuard.Queue(myLifetime, myName, () =>
      {
        lock (this) myPending = false;
        myAction?.Invoke();
        Outgoing.Fire(JetBrains.Core.Unit.Instance);
      }));
    }
  }
}
