namespace DPA.Core.DataCollector.Etw
{
  /// <summary>The elevated host of the ETW collector: starting it (its pipe's name comes back), and collecting its logs.</summary>
  public interface IEtwCollectorHost
  {
    string RunCollector(int timeout);
    void TryCollectLogs(int? collectorPid = null);
  }
}
