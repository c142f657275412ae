/*
 * Common base for frames that stand for a continuation, so other frames can hold any of them
 * through one type, as the ContinueWhenAll and ContinueWhenAny targets do.
 */
using Mono.Debugging.Backend.CallStacks;

using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries
{
  public abstract class ContinuationFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
  {
    protected ContinuationFrame([CanBeNull] IStackFrame<TStackFrame> frame)
      : base(frame)
    {
    }

    /// <summary>
    /// Re-declared abstract so every concrete continuation must supply its own dispatch to the
    /// visitor overload for its type.
    /// </summary>
    public abstract override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor);
  }
}
