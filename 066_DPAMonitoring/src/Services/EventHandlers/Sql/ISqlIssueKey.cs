namespace DPA.Monitoring.Services.EventHandlers.Sql
{
  /// <summary>What groups the database events into one issue: at least the call stack they come from.</summary>
  public interface ISqlIssueKey
  {
    int CallTreeIndex { get; }
  }

  /// <summary>What an issue's events add up to: the metric compared with the threshold.</summary>
  public interface ISqlIssueData<out TMetric>
  {
    TMetric Metric { get; }
  }
}
