namespace DPA.Core.DataCollector.ProcessTree
{
  /// <summary>The call stack an event was raised on: its thread, and its node in the session's call tree.</summary>
  public sealed record CallStack(int ThreadId, int CallTreeId);
}
