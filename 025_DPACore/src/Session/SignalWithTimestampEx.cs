/*
 * Extension helpers for timestamped signals. FlowInto relays every event from one signal to
 * another while a lifetime lasts, and Fire unpacks an EventWithTimestamp into the two-argument
 * Fire.
 */
using DPA.Core.DataCollector.Dal;
using JetBrains.Lifetimes;

namespace DPA.Core.Session
{
  public static class SignalWithTimestampEx
  {
    public static void FlowInto<T>(this ISignalWithTimestamp<T> source, Lifetime lifetime, ISignalWithTimestamp<T> target)
    {
      // Each event is re-fired with its original timestamp, not a new one. The subscription ends
      // when the lifetime ends.
      source.AdviseWithTimestamp(lifetime, eventWithTimestamp => { target.Fire(eventWithTimestamp.Timestamp, eventWithTimestamp.Event); });
    }

    public static void Fire<T>(this ISignalWithTimestamp<T> target, EventWithTimestamp<T> @event)
    {
      target.Fire(@event.Timestamp, @event.Event);
    }
  }
}
