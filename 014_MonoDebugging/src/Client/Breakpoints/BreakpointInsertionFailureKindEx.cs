/*
 * Maps a breakpoint insertion failure kind to the status reported for its break event.
 */
using System;

namespace Mono.Debugging.Client.Breakpoints;

public static class BreakpointInsertionFailureKindEx {
  /// <summary>
  /// Any kind without a case here throws, so each new kind needs its own mapping.
  /// </summary>
  public static BreakEventStatus ToEventStatus(this BreakpointInsertionFailureKind failureKind) =>
    failureKind switch
    {
      BreakpointInsertionFailureKind.Default => BreakEventStatus.NotBound,
      BreakpointInsertionFailureKind.TypeIsNotLoaded => BreakEventStatus.Disconnected,
      _ => throw new ArgumentOutOfRangeException(nameof(failureKind), failureKind, "Unknown failure kind")
    };
}
