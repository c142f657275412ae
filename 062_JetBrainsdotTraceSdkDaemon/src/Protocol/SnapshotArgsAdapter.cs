using JetBrains.Rider.Model;
using JetBrains.DotTrace.Sdk.SnapshotProcessing;

namespace JetBrains.dotTrace.SdkDaemon.Protocol
{
  // Adapts the <c>Rider.Model</c> wire shapes (<c>DotTraceSdkInfoArgs</c>,
  // <c>DotTraceSdkFiltersArgs</c>, <c>DotTraceSdkTreeArgs</c>, ...) to the SDK's
  // <c>SnapshotProcessing</c> argument types. Kept
  // here rather than as an extension to the generated model so the
  // generated file stays regeneratable.
  internal static class SnapshotArgsAdapter
  {
    /// <summary>
    /// Every overload also converts the shared filter block, so all operations honour the same
    /// filter parameters.
    /// </summary>
    public static SnapshotInfoArgs ToSdk(DotTraceSdkInfoArgs args)
      => new SnapshotInfoArgs(args.Format, ToSdk(args.Filters));

    public static SnapshotFiltersArgs ToSdk(DotTraceSdkFiltersArgs args)
      => new SnapshotFiltersArgs(args.Format, ToSdk(args.Filters));

    /// <summary>
    /// The argument order must match the SDK constructor's positional order; several of these
    /// values share a type, so a swap still compiles but changes meaning.
    /// </summary>
    public static SnapshotTreeArgs ToSdk(DotTraceSdkTreeArgs args)
      => new SnapshotTreeArgs(
        args.NodeId,
        args.MinOwnTimePercent,
        args.MinTotalTimePercent,
        args.MaxNodes,
        args.MergeMode,
        args.Format,
        ToSdk(args.Filters));

    public static SnapshotTimelineArgs ToSdk(DotTraceSdkTimelineArgs args)
      => new SnapshotTimelineArgs(args.Buckets, args.FilterIntervals, args.TimeRangeStart, args.TimeRangeEnd, args.Format, ToSdk(args.Filters));

    public static SnapshotEventsArgs ToSdk(DotTraceSdkEventsArgs args)
      => new SnapshotEventsArgs(args.EventTypes, args.MaxEvents, args.Format, ToSdk(args.Filters));

    /// <summary>
    /// Named arguments keep the many filter fields paired with the right parameter even if the SDK
    /// reorders them.
    /// </summary>
    public static SnapshotFilterParams ToSdk(DotTraceSdkFilterParams f)
      => new SnapshotFilterParams(
        filterEvent: f.FilterEvent,
        filterThreadState: f.FilterThreadState,
        filterFileIoDirection: f.FilterFileIoDirection,
        filterThreads: f.FilterThreads,
        filterSubsystems: f.FilterSubsystems,
        filterFileIoFileNames: f.FilterFileIoFileNames,
        filterGcTypes: f.FilterGcTypes,
        filterGcGens: f.FilterGcGens,
        filterGcHeaps: f.FilterGcHeaps,
        filterAllocatedTypes: f.FilterAllocatedTypes,
        filterActivatingThreads: f.FilterActivatingThreads,
        filterCpuCores: f.FilterCpuCores,
        timeRangeStart: f.TimeRangeStart,
        timeRangeEnd: f.TimeRangeEnd);
  }
}
