/*
 * Forwards session events to IDpaStatistics as named activities. Resolver choice and streaming
 * lifecycle events are reported on every call. Allocation and suspicion events go through
 * TrackActivityOnce, so each is reported at most once per instance.
 */
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Application.ActivityTrackingNew;

namespace DPA.Core.Processing.Impl
{
  public class DpaSessionStatistics : IDpaSessionStatistics
  {
    private readonly IDpaStatistics myDpaStatistics;

    /// <summary>
    /// One "already reported" flag per once-only event. Each starts false, is set by the first
    /// report and is never cleared.
    /// </summary>
    bool myIsAllocationReceivedAlreadyReported;
    bool myIsAllocationAlreadyReported;
    bool myIsSuspicionCreatedAlreadyReported;
    bool myIsSuspicionOverThresholdReported;
    bool myIsSuspicionPublishedAlreadyReported;

    public DpaSessionStatistics([NotNull] IDpaStatistics dpaStatistics)
    {
      myDpaStatistics = dpaStatistics;
    }

    public void UseStatisticsCallstackResolver()
    {
      myDpaStatistics.TrackActivity("StatisticsResolver");
    }

    public void UseAccurateCallStackResolver()
    {
      myDpaStatistics.TrackActivity("AccurateResolver");
    }

    public void StreamingStarted()
    {
      myDpaStatistics.TrackActivity("StreamingStarted");
    }

    public void StreamingCancelled()
    {
      myDpaStatistics.TrackActivity("StreamingCancelled");
    }

    public void StreamingHeaderReceived()
    {
      myDpaStatistics.TrackActivity("StreamingHeaderReceived");
    }

    public void StreamingRundownStarted()
    {
      myDpaStatistics.TrackActivity("RundownStarted");
    }

    public void StreamingRuntimeStarted()
    {
      myDpaStatistics.TrackActivity("RuntimeStarted");
    }

    public void StreamingFailed()
    {
      myDpaStatistics.TrackActivity("StreamingFailed");
    }

    public void AllocationReceived()
    {
      TrackActivityOnce(ref myIsAllocationReceivedAlreadyReported, "Allocation received");
    }

    public void AllocationCollected()
    {
      TrackActivityOnce(ref myIsAllocationAlreadyReported, "Allocation collected");
    }

    public void SuspicionCreated()
    {
      TrackActivityOnce(ref myIsSuspicionCreatedAlreadyReported, "Suspicion created");
    }

    public void SuspicionOverThreshold()
    {
      TrackActivityOnce(ref myIsSuspicionOverThresholdReported, "SuspicionOverThreshold");
    }

    public void SuspicionPublished()
    {
      TrackActivityOnce(ref myIsSuspicionPublishedAlreadyReported, "Suspicion published");
    }

    /// <summary>
    /// The flag is set only after TrackActivity returns. If reporting throws, the flag stays false
    /// and the next call tries again. For example, the first SuspicionCreated reports "Suspicion
    /// created" and every later call returns at once.
    /// </summary>
    private void TrackActivityOnce(ref bool flag, string id)
    {
      if (flag) return;
      
      myDpaStatistics.TrackActivity(id);
      flag = true;
    }
  }
}
