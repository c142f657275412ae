// Stand-in for the vendor platform's SynchronizationPoints: the points where the shell brings its
// caches up to date with the file system, and where work waits for the reasons that a point holds.
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.SynchronizationPoint
{
  [ShellComponent]
  public class SynchronizationPoints
  {
    private readonly Dictionary<string, SynchronizationPoint> myPoints = new Dictionary<string, SynchronizationPoint>();

    public SynchronizationPoint GetOrCreateSyncPoint(string name)
    {
      lock (myPoints)
      {
        if (!myPoints.TryGetValue(name, out var point)) myPoints[name] = point = new SynchronizationPoint(name);
        return point;
      }
    }

    /// <summary>A point of the event's name that holds a reason while a firing of the event waits for its span.</summary>
    public void CreateSyncPointAndAttachGroupingEvent(Lifetime lifetime, GroupingEvent groupingEvent)
    {
      var point = GetOrCreateSyncPoint(groupingEvent.Name);
      groupingEvent.CreateIsWaitingProperty().WhenTrue(lifetime, waiting => point.AddReason(waiting, groupingEvent.Name));
    }
  }
}
