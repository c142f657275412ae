/*
 * Frame filter that marks a frame for skipping when its method is op_Implicit declared on a type
 * whose short name is ReadOnlySpan`1; a frame without method metadata is never skipped.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.Steppers;

[DebuggerSessionComponent]
public class ReadOnlySpanOperatorFrameFilter : IFrameFilter
{
  private const string ReadOnlySpanTypeShortName = "ReadOnlySpan`1";
  private const string ReadOnlySpanOperatorName = "op_Implicit";

  public bool SkipFrame(IStackFrame frame)
  {
    var m = frame.GetMetadataMethodLite();
    if (m == null)
      return false;
    
    return m.Name == ReadOnlySpanOperatorName && m.DeclaringType.ShortName == ReadOnlySpanTypeShortName;
  }
}
