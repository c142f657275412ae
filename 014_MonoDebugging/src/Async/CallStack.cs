using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async
{
  /// <summary>A thread's call stack as the async graph reads it: its physical frames and its async frames.</summary>
  public sealed class CallStack
  {
    public CallStack([NotNull] ICallStack stack) => Stack = stack;

    [NotNull] public ICallStack Stack { get; }

    [NotNull]
    public IEnumerable<IStackFrame<TFrame>> GetPhysicalFrames<TFrame>() => Stack.Frames.OfType<IStackFrame<TFrame>>();

    [NotNull]
    public IEnumerable<AsyncStackFrame<TFrame>> GetAsyncFrames<TFrame>() => Stack.AsyncFrames.OfType<AsyncStackFrame<TFrame>>();
  }
}
