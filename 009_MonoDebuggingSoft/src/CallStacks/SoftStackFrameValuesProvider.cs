/*
 * Provides values for ordinary soft-debugger frames through the shared generic provider, keeping
 * the session it is given. It narrows the base applicability check, so native transition frames
 * are never claimed here even when the base check accepts them.
 */
using JetBrains.Lifetimes;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugger.Soft;
using Mono.Debugging.Soft.Values;
using JetBrains.Util;

namespace Mono.Debugging.Soft.CallStacks
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftStackFrameValuesProvider : GenericFrameValuesProvider<StackFrame, Value>
  {
    private readonly SoftDebuggerSession mySession;

    public SoftStackFrameValuesProvider(SoftDebuggerSession session, ILogger logger) : base(logger)
    {
      mySession = session;
    }

    public override bool IsApplicable(IStackFrame<StackFrame> frame)
    {
      return base.IsApplicable(frame) && !frame.Frame.IsNativeTransition;
    }
  }
}
