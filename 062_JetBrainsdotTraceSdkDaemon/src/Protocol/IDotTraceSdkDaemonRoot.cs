/*
 * Declares the daemon's RD protocol surface: five calls that each take snapshot call arguments
 * wrapping a request-specific argument type and return a DotTraceSdkResult, plus a payload-free
 * signal that requests shutdown.
 */
using JetBrains.Core;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;

namespace JetBrains.dotTrace.SdkDaemon.Protocol
{
  public interface IDotTraceSdkDaemonRoot
  {
    RdCall<SnapshotCallArgs<DotTraceSdkInfoArgs>, DotTraceSdkResult> GetSnapshotInfo { get; }
    
    RdCall<SnapshotCallArgs<DotTraceSdkFiltersArgs>, DotTraceSdkResult> GetSnapshotFilters { get; }
    
    RdCall<SnapshotCallArgs<DotTraceSdkTreeArgs>, DotTraceSdkResult> GetCallTree { get; }

    RdCall<SnapshotCallArgs<DotTraceSdkTimelineArgs>, DotTraceSdkResult> GetTimeline { get; }

    RdCall<SnapshotCallArgs<DotTraceSdkEventsArgs>, DotTraceSdkResult> GetTimelineEvents { get; }
    
    RdSignal<Unit> RequestShutdown { get; }
  }
}
