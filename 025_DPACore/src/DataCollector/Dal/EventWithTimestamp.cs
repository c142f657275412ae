namespace DPA.Core.DataCollector.Dal
{
  /// <summary>An event of a session with the collector's tick it happened at.</summary>
  public readonly struct EventWithTimestamp<T>
  {
    public EventWithTimestamp(T @event, ulong timestamp)
    {
      Event = @event;
      Timestamp = timestamp;
    }

    public T Event { get; }
    public ulong Timestamp { get; }

    public override string ToString() => $"{Timestamp}: {Event}";
  }
}
