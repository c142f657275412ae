namespace DPA.Core.DataCollector.Dal
{
  /// <summary>An event of a session with the node of the session's call tree it was raised at.</summary>
  public readonly record struct EventWithCallstack<T>(T Event, int CallTreeIndex);
}
