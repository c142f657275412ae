/*
 * Immutable holder that ties a function breakpoint to an IL offset, the token of the called
 * function and the caller function; all four values are fixed at construction.
 */
using JetBrains.Debugger.CorApi.ComInterop;

// MelbeTra disable once CheckNamespace
namespace Mono.Debugging.Win32.Steppers.Impl
{
  public class ReturnValueBreakpoint
  {
    public ReturnValueBreakpoint(
      ICorDebugFunctionBreakpoint breakpoint,
      uint ilOffset,
      uint calledFunctionToken,
      ICorDebugFunction callerFunction)
    {
      Breakpoint = breakpoint;
      IlOffset = ilOffset;
      FunctionToken = calledFunctionToken;
      CallerFunction = callerFunction;
    }

    public ICorDebugFunctionBreakpoint Breakpoint { get; }

    public uint IlOffset { get; }

    public uint FunctionToken { get; }

    public ICorDebugFunction CallerFunction { get; }
  }
}
