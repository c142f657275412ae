// Stand-in for the vendor platform's IActivityTracking: counts the user's actions and other
// activities for the usage statistics.
namespace JetBrains.Application.ActivityTrackingNew
{
  public interface IActivityTracking
  {
    void TrackAction(string actionId);
    void TrackActivity(string activityGroup, string activityId, int count = 1);
  }
}
