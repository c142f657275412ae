/*
 * Argument records for three snapshot commands: each carries an output format plus the shared
 * filter set, and tree requests add optional settings.
 */
namespace JetBrains.DotTrace.Sdk.SnapshotProcessing;

public sealed record SnapshotInfoArgs(string Format, SnapshotFilterParams Filters);

public sealed record SnapshotFiltersArgs(string Format, SnapshotFilterParams Filters);

/// <summary>
/// Only Format and Filters are non-nullable; the others may be null.
/// </summary>
public sealed record SnapshotTreeArgs(
  long? NodeId,
  double? MinOwnTimePercent,
  double? MinTotalTimePercent,
  int? MaxNodes,
  string? MergeMode,
  string Format,
  SnapshotFilterParams Filters);
