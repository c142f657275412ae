// Stand-in for the vendor's ICorDebug wrappers (ICorDebugValueEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Plain accessors of values and breakpoints over the interfaces' methods.</summary>
  public static class ICorDebugValueEx
  {
    /// <summary>The value's exact type (its runtime type, with generic arguments).</summary>
    public static ICorDebugType GetExactType(this ICorDebugValue value) =>
      ResultEx.Get(((ICorDebugValue2)value).GetExactType(out var type), type, "GetExactType");

    /// <summary>The call stack the exception recorded when it was thrown, innermost frame first; null when it cannot be read.</summary>
    public static System.Collections.Generic.IList<CorDebugExceptionObjectStackFrame> GetExceptionCallStack(this ICorDebugExceptionObjectValue value) =>
      value.EnumerateExceptionCallStack(out var frames) >= 0 ? frames : null;

    public static uint GetRank(this ICorDebugType type) => ResultEx.Get(type.GetRank(out var rank), rank, "GetRank");

    public static ICorDebugFunction GetFunction(this ICorDebugFunctionBreakpoint breakpoint) =>
      ResultEx.Get(breakpoint.GetFunction(out var function), function, "GetFunction");
  }
}
