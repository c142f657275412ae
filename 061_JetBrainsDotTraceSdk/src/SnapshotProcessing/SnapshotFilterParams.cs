/*
 * Immutable record bundling the snapshot filter options that the command argument records share.
 */
using System.Collections.Generic;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing;

/// <summary>
/// Record equality compares these lists with their own Equals, which for arrays and List&lt;T&gt;
/// is reference equality; time bounds stay unparsed strings.
/// </summary>
public sealed record SnapshotFilterParams(
  string? FilterEvent,
  string? FilterThreadState,
  string? FilterFileIoDirection,
  IReadOnlyList<string>? FilterThreads,
  IReadOnlyList<string>? FilterSubsystems,
  IReadOnlyList<string>? FilterFileIoFileNames,
  IReadOnlyList<string>? FilterGcTypes,
  IReadOnlyList<string>? FilterGcGens,
  IReadOnlyList<string>? FilterGcHeaps,
  IReadOnlyList<string>? FilterAllocatedTypes,
  IReadOnlyList<string>? FilterActivatingThreads,
  IReadOnlyList<string>? FilterCpuCores,
  string? TimeRangeStart,
  string? TimeRangeEnd);
