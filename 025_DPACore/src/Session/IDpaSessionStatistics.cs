/*
 * Lists session events to report: which call-stack resolver is used, streaming lifecycle steps,
 * and allocation and suspicion milestones.
 */
namespace DPA.Core.Session
{
  public interface IDpaSessionStatistics
  {
    void UseStatisticsCallstackResolver();
    void UseAccurateCallStackResolver();

    void StreamingStarted();
    void StreamingCancelled();
    void StreamingHeaderReceived();
    void StreamingRundownStarted();
    void StreamingRuntimeStarted();
    void StreamingFailed();
    void AllocationReceived();

    void AllocationCollected();

    void SuspicionCreated();
    void SuspicionOverThreshold();

    void SuspicionPublished();
  }
}
