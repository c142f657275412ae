/*
 * Declares the Rd extension model the daemon serves. It has five request/response calls and one
 * signal. Each call takes a SnapshotCallArgs envelope, which pairs the operation's own Rider.Model
 * args with the snapshot handle, and each returns the shared DotTraceSdkResult.
 */
#nullable enable
#pragma warning disable 1591



namespace JetBrains.dotTrace.SdkDaemon.Protocol
{
  /// <summary>
  /// <p>Root model for SDK daemon communication. One endpoint per operation,
  /// typed args and typed result.</p>
  /// </summary>
  [Rd.Reflection.RdExtAttribute]
  public class DotTraceSdkDaemonModel : Rd.Reflection.RdExtReflectionBindableBase, IDotTraceSdkDaemonRoot
  {
    /// <summary>
    /// All five calls share one result type, so a caller tells the outputs apart only by which
    /// endpoint it invoked.
    /// </summary>
    public Rd.Tasks.RdCall<SnapshotCallArgs<JetBrains.Rider.Model.DotTraceSdkInfoArgs>, JetBrains.Rider.Model.DotTraceSdkResult> GetSnapshotInfo {get; }
    public Rd.Tasks.RdCall<SnapshotCallArgs<JetBrains.Rider.Model.DotTraceSdkFiltersArgs>, JetBrains.Rider.Model.DotTraceSdkResult> GetSnapshotFilters {get; }
    public Rd.Tasks.RdCall<SnapshotCallArgs<JetBrains.Rider.Model.DotTraceSdkTreeArgs>, JetBrains.Rider.Model.DotTraceSdkResult> GetCallTree {get; }
    public Rd.Tasks.RdCall<SnapshotCallArgs<JetBrains.Rider.Model.DotTraceSdkTimelineArgs>, JetBrains.Rider.Model.DotTraceSdkResult> GetTimeline {get; }
    public Rd.Tasks.RdCall<SnapshotCallArgs<JetBrains.Rider.Model.DotTraceSdkEventsArgs>, JetBrains.Rider.Model.DotTraceSdkResult> GetTimelineEvents {get; }
    /// <summary>
    /// <p>Plugin-initiated shutdown.</p>
    /// </summary>
    public Rd.Impl.RdSignal<JetBrains.Core.Unit> RequestShutdown {get; }
    
    /// <summary>
    /// The constructor sets nothing, so the get-only endpoints are left for the Rd reflection
    /// binding to fill in.
    /// </summary>
    public DotTraceSdkDaemonModel()
    {
    }
  }
}
#pragma warning restore 1591
