// Stand-in for the vendor platform's LogEventGroup: the group of an event of the feature-usage
// event log, with its version.

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  public sealed class LogEventGroup
  {
    public LogEventGroup(string id, int version)
    {
      Id = id;
      Version = version;
    }

    public string Id { get; }
    public int Version { get; }
  }
}
