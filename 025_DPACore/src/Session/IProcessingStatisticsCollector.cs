namespace DPA.Core.Session
{
  /// <summary>
  /// Times the stages of processing: the schedulers wrap each task they run in its ProcessingThread
  /// bracket.
  /// </summary>
  public interface IProcessingStatisticsCollector : IDpaProcessingStatistics
  {
  }
}
