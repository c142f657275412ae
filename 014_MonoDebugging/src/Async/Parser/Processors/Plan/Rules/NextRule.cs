/*
 * A rule that applies only to a fixed set of processors. It builds the child's payload from an
 * optional factory and casts the child's result to TChild before mapping it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Processors.Plan.Rules
{
  internal class NextRule<TValue, TStackFrame, TChild> : INextRule<TValue, TStackFrame>
    where TValue : class
    where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
  {
    private readonly IAsyncFramesProcessor<TValue, TStackFrame>[] myProcessors;
    private readonly Func<ProcessorPayload<TValue, TStackFrame>> myCreateChildPayload;
    private readonly Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> myMap;

    public NextRule(
      [NotNull] IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> processors,
      bool inlineEligible,
      [CanBeNull] Func<ProcessorPayload<TValue, TStackFrame>> createChildPayload,
      [NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
    {
      // The sequence is copied once, so Matches and Processors see the same fixed set.
      myProcessors = processors.ToArray();
      // A missing factory is replaced by one that returns the empty payload, so CreateChildPayload
      // never calls null.
      myCreateChildPayload = createChildPayload ?? (() => ProcessorPayload<TValue, TStackFrame>.Empty);
      myMap = map;
      InlineEligible = inlineEligible;
    }


    public bool InlineEligible { get; }
    public IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> Processors => myProcessors;

    public bool Matches(IAsyncFramesProcessor<TValue, TStackFrame> processor)
    {
      // The operands are typed as an interface, so == compares references, and a separate instance
      // of the same processor type does not match.
      return myProcessors.Any(expected => expected == processor);
    }

    public ProcessorPayload<TValue, TStackFrame> CreateChildPayload()
    {
      // The factory runs on every call, so each call may produce a new payload.
      return myCreateChildPayload();
    }

    public AsyncInfrastructureFrame<TValue, TStackFrame> ProcessChildResult(AsyncInfrastructureFrame<TValue, TStackFrame> child)
    {
      // The cast throws InvalidCastException if the child's runtime type is not TChild.
      return myMap((TChild) child);
    }
  }
}
