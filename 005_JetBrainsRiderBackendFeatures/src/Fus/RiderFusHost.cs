/*
 * Connects the solution's usage statistics to the frontend FusModel for as long as the
 * constructor's lifetime lasts. Finished statistics results are sent as FusSession messages.
 * Restart requests from the frontend are relayed back to ActivityTracking. RiderSolutionActivity
 * records its start time when it is constructed. When it finishes, it sends its prefixed name
 * together with its start and finish times as Unix milliseconds.
 */
using System;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Fus;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.UsageStatistics;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Fus
{
  [SolutionInstanceComponent]
  public class RiderFusHost : IFusHost
  {
    private readonly FusModel myFusModel;

    public RiderFusHost(Lifetime lifetime, ISolution solution, ActivityTracking activityTracking)
    {
      myFusModel = solution.GetProtocolSolution().GetFusModel();

      activityTracking.FrontStatisticsResultReady.Advise(lifetime, result =>
        myFusModel.SendSession(
          new FusSession(result.GapId, result.Technologies, result.TargetFrameworks, result.ProjectFiles)));

      myFusModel.RestartAndProcessSessionInternalRequest.Advise(lifetime, _ => activityTracking.RestartSession());
    }

    public ISolutionActivity StartSolutionActivity(string name) => new RiderSolutionActivity(myFusModel, name);
  }

  public class RiderSolutionActivity : ISolutionActivity
  {
    private readonly FusModel myModel;
    private readonly DateTimeOffset myStartTime;

    public RiderSolutionActivity(FusModel model, string name)
    {
      // The name becomes part of the identifier built in Send, so it is asserted to be non-empty
      // and free of spaces.
      Assertion.Assert(name.IsNotEmpty(), "Activity name should not be empty");
      Assertion.Assert(!name.Contains(" "), "Activity name should not contain whitespaces");
      Name = name;
      myModel = model;
      myStartTime = DateTimeOffset.Now;
    }

    public string Name { get; }

    public void Finish() => Send(myStartTime, DateTimeOffset.Now);

    public void FinishWhen(TimeSpan minimumDuration)
    {
      var finishTime = DateTimeOffset.Now;
      // If less time has passed than the minimum, nothing is sent. For example, with a start 0.4 s
      // ago and a one-second minimum, the activity is dropped.
      if (finishTime - myStartTime >= minimumDuration)
        Send(myStartTime, finishTime);
    }

    private void Send(DateTimeOffset startTime, DateTimeOffset finishTime)
    {
      // For example, the name Cache.Processing is sent as R#.Cache.Processing.
      var activity = new FusSolutionActivity($"R#.{Name}", startTime.ToUnixTimeMilliseconds(),
        finishTime.ToUnixTimeMilliseconds());
      myModel.TrackSolutionActivity(activity);
    }
  }
}
