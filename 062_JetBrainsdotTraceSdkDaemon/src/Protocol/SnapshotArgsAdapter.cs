/*
 * Builds the SDK's SnapshotProcessing argument objects from the matching Rider.Model wire args by
 * copying each field straight across. Every per-operation overload sends its Filters member
 * through the one filter-params overload at the end. A change to the filter shape therefore
 * touches a single mapping.
 */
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
    public static SnapshotInfoArgs ToSdk(this DotTraceSdkInfoArgs args)
      => new SnapshotInfoArgs(args.Format, ToSdk(args.Filters));

    public static SnapshotFiltersArgs ToSdk(this DotTraceSdkFiltersArgs args)
      => new SnapshotFiltersArgs(args.Format, ToSdk(args.Filters));

    /// <summary>
    /// Arguments here are passed by position, so their order must follow SnapshotTreeArgs'
    /// constructor. Any two neighbouring values of the same type could be swapped and still
    /// compile.
    /// </summary>
    public static SnapshotTreeArgs ToSdk(this DotTraceSdkTreeArgs args)
      => new SnapshotTreeArgs(
        args.NodeId,
        args.MinOwnTimePercent,
        args.MinTotalTimePercent,
        args.MaxNodes,
        args.MergeMode,
        args.Format,
        ToSdk(args.Filters));

    /// <summary>
    /// The time range here sits beside the one inside Filters. Both are copied as given, and
    /// neither is checked against the other.
    /// </summary>
    public static SnapshotTimelineArgs ToSdk(this DotTraceSdkTimelineArgs args)
      => new SnapshotTimelineArgs(args.Buckets, args.FilterIntervals, args.TimeRangeStart, args.TimeRangeEnd, args.Format, ToSdk(args.Filters));

    public static SnapshotEventsArgs ToSdk(this DotTraceSdkEventsArgs args)
      => new SnapshotEventsArgs(args.EventTypes, args.MaxEvents, args.Format, ToSdk(args.Filters));

    /// <summary>
    /// Named arguments bind each wire field to its SDK parameter by name. A filter field added on
    /// either side has to be added here by hand. This overload is not an extension method, so the
    /// other overloads call it directly.
    /// </summary>
    public static SnapshotFilterParams ToSdk(DotTraceSdkFilterParams f)
      => new SnapshotFilterParams(
        FilterEvent: f.FilterEvent,
        FilterThreadState: f.FilterThreadState,
        FilterFileIoDirection: f.FilterFileIoDirection,
        FilterThreads: f.FilterThreads,
        FilterSubsystems: f.FilterSubsystems,
        FilterFileIoFileNames: f.FilterFileIoFileNames,
        FilterGcTypes: f.FilterGcTypes,
        FilterGcGens: f.FilterGcGens,
        FilterGcHeaps: f.FilterGcHeaps,
        FilterAllocatedTypes: f.FilterAllocatedTypes,
        FilterActivatingThreads: f.FilterActivatingThreads,
        FilterCpuCores: f.FilterCpuCores,
        TimeRangeStart: f.TimeRangeStart,
        TimeRangeEnd: f.TimeRangeEnd);
  }
}
