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
    private readonly JetBrains.DataFlow.SimpleSignal myOutgoing = new JetBrains.DataFlow.SimpleSignal("GroupingEvent.Outgoing");
    private bool myPending;
    private int myGeneration;

    public GroupingEvent(Lifetime lifetime, string name, TimeSpan span, IShellLocks locks, Action action)
    {
      myLifetime = lifetime;
      myName = name;
      mySpan = span;
      myLocks = locks;
      myAction = action;
      var incoming = new JetBrains.DataFlow.SimpleSignal(name);
      incoming.Advise(lifetime, FireIncoming);
      Incoming = incoming;
    }

    public string Name => myName;

    /// <summary>A firing of this signal is a firing of the event.</summary>
    public JetBrains.DataFlow.ISimpleSignal Incoming { get; }

    /// <summary>Fires once the span has passed after the firings that it groups.</summary>
    public JetBrains.DataFlow.ISimpleSignal Outgoing => myOutgoing;

    /// <summary>As FireIncoming: a firing within the span does not move its end.</summary>
    public void FireIncomingDontProlongate() => FireIncoming();

    private readonly JetBrains.DataFlow.IProperty<bool> myIsWaiting = new JetBrains.DataFlow.Property<bool>("GroupingEvent.IsWaiting", false);

    /// <summary>A property that is true while a firing waits for its span.</summary>
    public JetBrains.DataFlow.IProperty<bool> CreateIsWaitingProperty() => myIsWaiting;

    /// <summary>Drops the firing that waits for its span, so that its action does not run for it.</summary>
    public void CancelIncoming()
    {
      lock (this)
      {
        myPending = false;
        myGeneration++;
      }
      myIsWaiting.Value = false;
    }

    public void FireIncoming()
    {
      int generation;
      lock (this)
      {
        if (myPending) return;
        myPending = true;
        generation = myGeneration;
      }
      myIsWaiting.Value = true;
      Task.Delay(mySpan).ContinueWith(_ => myLocks.ReentrancyGuard.Queue(myLifetime, myName, () =>
      {
        lock (this)
        {
          if (generation != myGeneration) return;
          myPending = false;
        }
        myIsWaiting.Value = false;
        myAction?.Invoke();
        myOutgoing.Fire();
      }));
    }
  }
}
