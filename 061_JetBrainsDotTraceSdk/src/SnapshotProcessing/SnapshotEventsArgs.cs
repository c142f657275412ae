/*
 * Immutable, value-compared record holding event type names, an optional event cap, a format and
 * filters.
 */
using System.Collections.Generic;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing;

public sealed record SnapshotEventsArgs(IReadOnlyList<string> EventTypes, int? MaxEvents, string Format,
  SnapshotFilterParams Filters);
