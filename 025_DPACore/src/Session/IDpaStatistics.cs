/*
 * Receives usage activities, either as single events or as processing activities that carry a
 * count.
 */
namespace DPA.Core.Session
{
  public interface IDpaStatistics
  {
    void TrackActivity(string activityId);
    void TrackProcessingActivity(string activityId, int count);
  }
}
