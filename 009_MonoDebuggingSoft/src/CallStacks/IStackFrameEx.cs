/*
 * Extension methods that reach the soft debugger's objects behind generic frame interfaces: the
 * raw frame, its app domain, thread mirror, method mirror and location. Each works by a hard cast,
 * so a frame, adapter or thread of another kind causes an InvalidCastException rather than a null
 * result.
 */
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Soft.Values;
using JetBrains.Annotations;

namespace Mono.Debugging.Soft.CallStacks
{
  public static class IStackFrameEx
  {
    public static StackFrame GetSoftFrame(this IStackFrame frame)
    {
      return ((IStackFrame<StackFrame>)frame).Frame;
    }

    public static AppDomainMirror GetSoftAppDomain(this IStackFrame frame)
    {
      var adapter = (SoftFramePhysicalAdapter)frame.ToInternal().PhysicalAdapter;
      return adapter.AppDomain;
    }

    public static ThreadMirror GetSoftThreadMirror(this IStackFrame stackFrame)
    {
      return ((IThread<ThreadMirror>)stackFrame.CallStack.Thread).Thread;
    }

    public static MethodMirror GetMethodMirror(this IStackFrame stackFrame)
    {
      return ((IStackFrame<StackFrame>)stackFrame).Frame.Method;
    }

    public static Location GetLocation(this IStackFrame stackFrame)
    {
      return ((IStackFrame<StackFrame>)stackFrame).Frame.Location;
    }
  }
}
