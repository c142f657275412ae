using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Processors.Plan.Rules;

namespace Mono.Debugging.Async.Parser.Processors.Base
{
  internal static partial class ProcessorPlanApplier<TValue, TStackFrame>
  {
    /// <summary>The node of a path that owns the real frame: the matched processor runs on it.</summary>
    private partial class PresentNode
    {
      public PresentNode([NotNull] ProcessorWithFrame<TValue, TStackFrame> next,
        [NotNull] INextRule<TValue, TStackFrame> parentRule,
        ProcessorPayload<TValue, TStackFrame> payloadFromParent,
        [CanBeNull] InlinedNode nextNode) : base(next.Processor, parentRule, payloadFromParent, nextNode)
      {
        Frame = next.Frame;
      }
    }
  }
}
