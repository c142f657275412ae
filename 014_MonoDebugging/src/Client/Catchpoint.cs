using JetBrains.Lifetimes;

namespace Mono.Debugging.Client
{
  /// <summary>Stops the debuggee when it throws an exception of the type (or, when asked, of a type derived from it).</summary>
  public class Catchpoint : Breakpoint
  {
    public Catchpoint(Lifetime lifetime, string exceptionName, bool includeSubclasses) : base(lifetime)
    {
      ExceptionName = exceptionName;
      IncludeSubclasses = includeSubclasses;
    }

    /// <summary>The exception type's CLR full name (a generic one by its definition's name, with its arity).</summary>
    public string ExceptionName { get; }

    public bool IncludeSubclasses { get; }

    /// <summary>Whether the debuggee stops on the exception; a disabled catchpoint stays bound.</summary>
    public bool Enabled { get; set; } = true;

    /// <summary>Whether it stops only on exceptions thrown in user code.</summary>
    public bool JustMyCode { get; set; }

    public bool BreakIfThrownInUserCode { get; set; } = true;

    public bool BreakIfThrownInExternalCode { get; set; } = true;

    public bool BreakIfHandledByUserCode { get; set; } = true;

    public bool BreakIfHandledByOtherCode { get; set; } = true;

    public bool BreakIfUnhandled { get; set; } = true;

    public override string ToString() => $"ExceptionName: {ExceptionName}";
  }

  public static class BreakEventGenericTypeEx
  {
    /// <summary>Whether the catchpoint's exception type is generic: its instantiations are loaded under other names.</summary>
    public static bool ForGenericType(this Catchpoint catchpoint) => IsGenericTypeName(catchpoint.ExceptionName);

    /// <summary>Whether the breakpoint's type is generic: its instantiations are loaded under other names.</summary>
    public static bool ForGenericType(this MethodBreakpoint breakpoint) => IsGenericTypeName(breakpoint.ClrTypeName);

    private static bool IsGenericTypeName(string clrTypeName) => clrTypeName.IndexOf('`') >= 0;
  }
}
