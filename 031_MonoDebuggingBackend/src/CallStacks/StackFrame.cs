/*
 * Represents one frame of a call stack, found by its position in the parent stack's frame lists.
 * `Frame` picks the raw frame at that index and `CallerFrame` picks the next entry of the parent's
 * `Frames` list.
 */
using JetBrains.Annotations;

using Debugger.Common.Ranges;

using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend.CallStacks
{
  [PublicAPI]
  public class StackFrame<TFrame> : StackFrameBase<TFrame>
  {
    private readonly ICallStack<TFrame> myParentCallStack;

    public override ICallStack<TFrame> CallStack => myParentCallStack;

    public override TFrame Frame
    {
      get
      {
        // The top frame prefers the stack's physical top frame and falls back to `RawFrames[0]`
        // when that is null.
        if (Index == 0)
          return myParentCallStack.PhysicalTopFrame ?? myParentCallStack.RawFrames[Index];
        return myParentCallStack.RawFrames[Index];
      }
    }

    public override IStackFrame<TFrame> CallerFrame
    {
      get
      {
        var frames = myParentCallStack.Frames;
        // The last frame has no caller. For example, with 3 frames, index 2 gives 3 <= 3 and
        // returns null.
        return frames.Count <= Index + 1 ? null : frames[Index + 1];
      }
    }

    public StackFrame(ICallStack<TFrame> parentCallStack, int index, IStackFrameServicesFacade<TFrame> frameServices) : base(index, frameServices)
    {
      myParentCallStack = parentCallStack;
    }
  }
}
