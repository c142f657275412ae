// Stand-in for the vendor platform's FreeThreadedGroupingEvent: incoming events grouped into one
// outgoing event that fires on a background task once the span has passed (from the first
// incoming event, or from the last with ToLast prolongation).
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading.Tasks
{
  public sealed class FreeThreadedGroupingEvent
  {
    private readonly Lifetime myLifetime;
    private readonly ITaskHost myTaskHost;
    private readonly GroupingEventProlongation myProlongation;
    private TimeSpan mySpan;
    private readonly SimpleSignal myIncoming = new SimpleSignal("FreeThreadedGroupingEvent.Incoming");
    private readonly SimpleSignal myOutgoing = new SimpleSignal("FreeThreadedGroupingEvent.Outgoing");
    private long myGeneration;
    private bool myPending;

    public FreeThreadedGroupingEvent(Lifetime lifetime, ITaskHost taskHost, GroupingEventProlongation prolongation, TimeSpan span)
    {
      myLifetime = lifetime;
      myTaskHost = taskHost;
      myProlongation = prolongation;
      mySpan = span;
      myIncoming.Advise(lifetime, OnIncoming);
    }

    /// <summary>The span that incoming events are grouped over.</summary>
    public TimeSpan WaitTime
    {
      get => mySpan;
      set => mySpan = value;
    }

    /// <summary>A grouping event whose outgoing event runs the action.</summary>
    public FreeThreadedGroupingEvent(Lifetime lifetime, ITaskHost taskHost, GroupingEventProlongation prolongation, TimeSpan span, Func<Task> action)
      : this(lifetime, taskHost, prolongation, span)
    {
      myOutgoing.Advise(lifetime, () => action());
    }

    public ISimpleSignal Incoming => myIncoming;
    public ISimpleSignal Outgoing => myOutgoing;

    public void FireIncoming() => myIncoming.Fire();

    private void OnIncoming()
    {
      long generation;
      lock (this)
      {
        if (myPending && myProlongation != GroupingEventProlongation.ToLast) return;
        myPending = true;
        generation = ++myGeneration;
      }
      Task.Delay(mySpan).ContinueWith(_ =>
      {
        lock (this)
        {
          if (generation != Interlocked.Read(ref myGeneration)) return;
          myPending = false;
        }
        if (myLifetime.IsAlive) myOutgoing.Fire();
      }, myTaskHost.Scheduler);
    }
  }
}
