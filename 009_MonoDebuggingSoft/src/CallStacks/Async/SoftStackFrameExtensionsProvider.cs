/*
 * Attaches extensions to ordinary and async soft-debugger frames. Outside mixed-mode sessions a
 * frame gets none. In mixed mode it gets exactly one, carrying the frame's method name formatted
 * in the runtime's own style and built from the frame's method mirror.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.CallStacks.Async
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftStackFrameExtensionsProvider : IStackFrameExtensionProvider<StackFrame>
  {
    public bool IsApplicable(IStackFrame<StackFrame> frame) =>
      frame is StackFrame<StackFrame> or AsyncStackFrame<StackFrame>;

    public IEnumerable<IStackFrameExtension> GetFrameExtensions(IStackFrame<StackFrame> frame)
    {
      if (!frame.DebuggerSession.IsMixedMode)
      {
        return Array.Empty<IStackFrameExtension>();
      }

      var methodMirror = frame.GetMethodMirror();
      var methodInMonoRuntimeStyle = SoftMixedModeUtils.CreateStackFrameExtension(methodMirror);
      return new[] { methodInMonoRuntimeStyle };
    }
  }
}
