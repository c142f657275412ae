// Stand-in for the vendor platform's UsageStatistics: counts each activity of each group; nothing
// is sent anywhere.
using System.Collections.Concurrent;

namespace JetBrains.Application.ActivityTrackingNew
{
  [ShellComponent]
  public class UsageStatistics
  {
    private readonly ConcurrentDictionary<(string Group, string Activity), long> myCounts = new ConcurrentDictionary<(string, string), long>();

    public void TrackActivity(string groupId, string activityId) => TrackActivity(groupId, activityId, 1);

    public void TrackActivity(string groupId, string activityId, int count) =>
      myCounts.AddOrUpdate((groupId, activityId), count, (_, old) => old + count);
  }
}
