/*
 * Forwards activity tracking events to the frontend's usage-statistics model over the solution
 * protocol. TrackAction checks the id and files it under the "Action" group.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Fus
{
  [ShellComponent]
  public class RiderActivityTracking : IActivityTracking
  {
    public RiderActivityTracking() { }

    public void TrackAction(string actionId)
    {
      if (actionId == null)
        throw new ArgumentNullException(nameof(actionId));
      TrackActivity("Action", actionId);
    }

    public void TrackActivity(string activityGroup, string activityId, int count = 1)
    {
      // The solution is looked up on every call, so events go to whichever solution is current.
      // With no solution open, the event is dropped without an error.
      var solution = Shell.Instance.GetComponent<RiderSolutionManager>().CurrentSolution;
      if (solution == null)
        return;

      var fusModel = solution.GetProtocolSolution().GetFusModel();
      fusModel.TrackActivity(new FusActivity(activityGroup, activityId, count));
    }
  }
}
