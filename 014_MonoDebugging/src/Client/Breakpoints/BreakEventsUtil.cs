using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Client.Breakpoints;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Threads;

namespace Mono.Debugging.Client
{
  /// <summary>Whether the debuggee goes on at a hit of a break event, by the break event's filters.</summary>
  public static class BreakEventsUtil
  {
    /// <summary>Counts the hit; a breakpoint stops at each of its hits.</summary>
    public static bool ShouldContinueOnBreakpoint<TModule>([NotNull] Breakpoint breakpoint, [CanBeNull] IThread thread,
      [NotNull] BreakEventInfo<TModule> breakEventInfo, [NotNull] IDebuggerSession session, [NotNull] ILogger logger)
    {
      var hits = breakEventInfo.IncrementHitCount();
      logger.Trace($"Breakpoint {breakpoint} hit {hits} time(s) on thread {thread?.Id}");
      return false;
    }

    /// <summary>An exception thrown in user code stops where the catchpoint breaks for user code, one thrown elsewhere where it breaks for external code.</summary>
    public static bool ShouldContinueOnCatchpoint([NotNull] Catchpoint catchpoint, bool exceptionOccursInUserCode, [NotNull] ILogger logger,
      [NotNull] IDebuggerSession session, [NotNull] IStackFrame topFrame, [CanBeNull] object exception)
    {
      var breaks = exceptionOccursInUserCode ? catchpoint.BreakIfThrownInUserCode : catchpoint.BreakIfThrownInExternalCode;
      logger.Trace($"Catchpoint {catchpoint}: thrown in {(exceptionOccursInUserCode ? "user" : "external")} code, breaks = {breaks}");
      return !breaks;
    }
  }
}
