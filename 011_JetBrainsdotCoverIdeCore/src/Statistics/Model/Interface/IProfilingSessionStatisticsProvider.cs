/*
 * Creates a statistics object for a new profiling session.
 */
namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public interface IProfilingSessionStatisticsProvider
  {
    IProfilingSessionStatistics CreateProfilingSession();
  }
}
