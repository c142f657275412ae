/*
 * A method breakpoint that differs from its base only in the ToString prefix marking it as
 * run-to-cursor.
 */
using JetBrains.Lifetimes;
namespace Mono.Debugging.Client
{
  public class RunToCursorMethodBreakpoint : MethodBreakpoint
  {
    public RunToCursorMethodBreakpoint(Lifetime lifetime, string clrTypeName, string methodName)
      : base(lifetime, clrTypeName, methodName)
    {
    }

    public override string ToString() {
      return "Run to cursor method breakpoint: " + base.ToString();
    }

  }
}
