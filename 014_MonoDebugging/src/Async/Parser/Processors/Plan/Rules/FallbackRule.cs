/*
 * A catch-all rule that names no processors, accepts any processor, gives the child an empty
 * payload and passes the child's result through the map. It reports itself as never
 * inline-eligible, unlike rules from To and ToMany.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Processors.Plan.Rules
{
  internal class FallbackRule<TValue, TStackFrame, TChild> : INextRule<TValue, TStackFrame>
    where TValue : class
    where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
  {
    private Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> myMap;

    public FallbackRule([NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
    {
      myMap = map;
    }

    public bool InlineEligible => false;

    public IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> Processors =>
      Array.Empty<IAsyncFramesProcessor<TValue, TStackFrame>>();

    public bool Matches(IAsyncFramesProcessor<TValue, TStackFrame> processor)
    {
      // Matches unconditionally, so where it sits among a plan's rules decides which processors it
      // catches.
      return true;
    }

    public ProcessorPayload<TValue, TStackFrame> CreateChildPayload()
    {
      return ProcessorPayload<TValue, TStackFrame>.Empty;
    }

    public AsyncInfrastructureFrame<TValue, TStackFrame> ProcessChildResult(AsyncInfrastructureFrame<TValue, TStackFrame> child)
    {
      // The cast throws InvalidCastException if the child's runtime type is not TChild. Null
      // passes through to the map.
      return myMap((TChild) child);
    }
  }
}
