using JetBrains.Annotations;

namespace Mono.Debugging.Backend.CallStacks
{
  /// <summary>A frame together with the runtime's own frame object.</summary>
  public interface IStackFrame<out TFrame> : IStackFrameInternal
  {
    [NotNull] new ICallStack<TFrame> CallStack { get; }

    [NotNull] TFrame Frame { get; }
  }
}
