using JetBrains.Lifetimes;
using JetBrains.Annotations;
using JetBrains.Util.Collections;
using Mono.Debugging.Client.Breakpoints;
using Debugger.Common.PathResolution;

namespace Mono.Debugging.Client
{
  /// <summary>
  /// Never marked as a solution file or as a multi-method breakpoint.
  /// </summary>
  public sealed class RunToCursorBreakpoint : LineBreakpoint
  {
    // isSolutionFile is always false because it is always set on the user's code
    public RunToCursorBreakpoint(Lifetime lifetime, IUserDebugPath fileName, int line, int column) : base(lifetime, fileName, line, column, false, false)
    {
    }

    public override string ToString()
    {
      return "Run to cursor breakpoint: " + base.ToString();
    }
  }
}
