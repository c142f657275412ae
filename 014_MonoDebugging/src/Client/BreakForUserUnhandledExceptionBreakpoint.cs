/*
 * Defines a method breakpoint that is always bound to the BreakForUserUnhandledException method of
 * System.Diagnostics.Debugger, so callers supply only the lifetime.
 */
using JetBrains.Lifetimes;

namespace Mono.Debugging.Client
{
  public class BreakForUserUnhandledExceptionBreakpoint : MethodBreakpoint
  {
    private const string DEBUGGER_TYPE_NAME = "System.Diagnostics.Debugger";
    private const string BREAK_FOR_USER_UNHANDLED_EXCEPTION_METHOD_NAME = "BreakForUserUnhandledException";

    /// <summary>
    /// The type and method names are fixed here and cannot be changed by the caller.
    /// </summary>
    public BreakForUserUnhandledExceptionBreakpoint(Lifetime lifetime)
      : base(lifetime, DEBUGGER_TYPE_NAME, BREAK_FOR_USER_UNHANDLED_EXCEPTION_METHOD_NAME)
    {
    }
  }
}
