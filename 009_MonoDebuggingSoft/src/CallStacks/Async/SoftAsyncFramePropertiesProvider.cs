/*
 * Handles stack-frame properties for async frames of the soft debugger. It claims every frame that
 * is an async stack frame, then returns null from both queries, so such frames get neither
 * properties nor a source range here.
 */
using Debugger.Common.Ranges;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Soft.CallStacks.Async
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftAsyncFramePropertiesProvider : IStackFramePropertiesProvider<StackFrame>
  {
    public bool IsApplicable(IStackFrame<StackFrame> frame)
    {
      return frame is AsyncStackFrame<StackFrame>;
    }

    public IStackFrameProperties? GetFrameProperties(
      IStackFrame<StackFrame> frame, FramePropertiesCalculationOptions options)
    {
      return null;
    }

    public PositionSpan? GetFrameRange(IStackFrame<StackFrame> frame, FramePropertiesCalculationOptions options)
    {
      return null;
    }
  }
}
