// Stand-in for the profiling engine's IStringReader: the event log's string map.
namespace JetBrains.Common.Timeline.EventLog.Interface.Reader
{
  public interface IStringReader
  {
    string this[StringId id] { get; }
  }
}
