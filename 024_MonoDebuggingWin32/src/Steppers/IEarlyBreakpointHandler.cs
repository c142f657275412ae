using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.Steppers
{
  /// <summary>A component asked about a breakpoint hit before the others; when it handles the hit, the debuggee goes on.</summary>
  public interface IEarlyBreakpointHandler
  {
    bool TryHandleBreakpoint([NotNull] ICorThread thread, [NotNull] ICorDebugBreakpoint breakpoint);
  }
}
