/*
 * Sends DPA activities to the shared UsageStatistics service under one of two groups. Plain
 * activities count 1 each under GroupId. Processing activities carry a count supplied by the
 * caller under ProcessingGroupId. Each call is also written to the trace log. The extension class
 * adds run and debug events as plain activities.
 */
using System;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.ShellComponents
{
  [ShellComponent]
  public class DpaStatistics : IDpaStatistics
  {
    public const string GroupId = "DPA Usage Statistics";
    public const string ProcessingGroupId = "DpaProcessing";
    
    private readonly UsageStatistics myUsageStatistics;
    private static readonly ILogger ourLog = Logger.GetLogger<DpaStatistics>();

    public DpaStatistics([NotNull] UsageStatistics usageStatistics)
    {
      // A null service is rejected here, so the tracking methods can assume it is present.
      myUsageStatistics = usageStatistics ?? throw new ArgumentNullException(nameof(usageStatistics));
    }

    public void TrackActivity(string activityId)
    {
      // When Trace() returns null, the null-conditional call skips Log and the message string is
      // never built.
      ourLog.Trace()?.Log("DPA Usage Statistics: " + activityId);
      myUsageStatistics.TrackActivity(GroupId, activityId, 1);
    }

    public void TrackProcessingActivity(string activityId, int count)
    {
      ourLog.Trace()?.Log("DpaProcessing: " + activityId);
      myUsageStatistics.TrackActivity(ProcessingGroupId, activityId, count);
    }
  }

  /// <summary>
  /// Each of these helpers records one plain activity under GroupId per call.
  /// </summary>
  public static class DpaStatisticsEx
  {
    public static void RunInitiated(this IDpaStatistics @this)
    {
      @this.TrackActivity("Run initiated");
    }

    public static void RunExecuted(this IDpaStatistics @this)
    {
      @this.TrackActivity("Run prepared and executed");
    }

    public static void DebugInitiated(this IDpaStatistics @this)
    {
      @this.TrackActivity("Debug initiated");
    }

    public static void DebugExecuted(this IDpaStatistics @this)
    {
      @this.TrackActivity("Debug prepared and executed");
    }
  }
}
