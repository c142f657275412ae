using System;
using DPA.Core.DataCollector.Dal;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Core.Session
{
  /// <summary>A signal of a session's events, each fired with the tick it happened at.</summary>
  public interface ISignalWithTimestamp<T>
  {
    void Fire(ulong timestamp, T @event);
    void AdviseWithTimestamp(Lifetime lifetime, Action<EventWithTimestamp<T>> handler);

    /// <summary>The events alone, without their ticks.</summary>
    void Advise(Lifetime lifetime, Action<T> handler);
  }

  public class SignalWithTimestamp<T> : ISignalWithTimestamp<T>
  {
    private readonly Signal<EventWithTimestamp<T>> mySignal = new Signal<EventWithTimestamp<T>>();

    public void Fire(ulong timestamp, T @event) => mySignal.Fire(new EventWithTimestamp<T>(@event, timestamp));

    public void AdviseWithTimestamp(Lifetime lifetime, Action<EventWithTimestamp<T>> handler) => mySignal.Advise(lifetime, handler);

    public void Advise(Lifetime lifetime, Action<T> handler) => mySignal.Advise(lifetime, e => handler(e.Event));
  }
}
