using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.Steppers
{
  /// <summary>A component that handles hits of the runtime breakpoints it set itself (for a step, the hot-reload agent, ...).</summary>
  public interface IBreakpointHandler
  {
    HandleBreakpointResult TryHandleBreakpoint([NotNull] ICorThread thread, [NotNull] ICorDebugBreakpoint breakpoint);
  }
}
