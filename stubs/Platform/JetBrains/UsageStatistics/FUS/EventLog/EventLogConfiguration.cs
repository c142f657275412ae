// Stand-in for the vendor platform's EventLogConfiguration: where the feature-usage event log
// keeps its data, below the user's local application data.
using JetBrains.Application;
using JetBrains.Application.Environment;
using JetBrains.Util;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  [ShellComponent]
  public class EventLogConfiguration
  {
    private readonly HostInfo myHostInfo;

    public EventLogConfiguration(HostInfo hostInfo) { myHostInfo = hostInfo; }

    public FileSystemPath GetEventLogDataPath() =>
      FileSystemPath.Parse(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData))
        .Combine(myHostInfo.Details.CompanyName).Combine(myHostInfo.Details.HostFolderName).Combine("EventLog");

    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, EventLogRecorderConfiguration> myRecorders = new();

    /// <summary>The configuration of the recorder, made with a salt of its own the first time it is asked for.</summary>
    public EventLogRecorderConfiguration GetOrCreate(string recorderId) =>
      myRecorders.GetOrAdd(recorderId, id => new EventLogRecorderConfiguration(id, System.Security.Cryptography.RandomNumberGenerator.GetBytes(32)));
  }
}
