/*
 * A breakpoint identified by a CLR type name and a method name, both fixed at construction.
 */
using JetBrains.Lifetimes;

namespace Mono.Debugging.Client
{
  public class MethodBreakpoint : Breakpoint
  {

    public string ClrTypeName { get; }

    public string MethodName { get; }

    public MethodBreakpoint(Lifetime lifetime, string clrTypeName, string methodName) : base(lifetime)
    {
      ClrTypeName = clrTypeName;
      MethodName = methodName;
    }

    /// <summary>
    /// Subclasses call this and add a prefix to its text.
    /// </summary>
    public override string ToString()
    {
      return $"ClrTypeName: {ClrTypeName}, MethodName: {MethodName}";
    }
  }
}
