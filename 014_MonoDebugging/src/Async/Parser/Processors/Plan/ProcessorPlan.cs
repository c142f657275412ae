/*
 * Describes, for one processor, how the frames that may follow it are handled: a factory for a
 * frame to use when there is no next frame, an ordered array of rules, and a flat list of every
 * processor those rules name. The nested builder collects rules in the order of its fluent calls.
 * To and ToMany add inline-eligible NextRules, DirectOnly adds NextRules that are not
 * inline-eligible, and Fallback adds a rule that names no processors. Build hands the rule list to
 * the plan constructor, which copies it into an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan.Rules;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Processors.Plan
{
  internal sealed class ProcessorPlan<TValue, TStackFrame>
    where TValue : class
  {
    public ProcessorPlan([NotNull] Func<AsyncInfrastructureFrame<TValue, TStackFrame>> noNext, [NotNull] IEnumerable<INextRule<TValue, TStackFrame>> rules)
    {
      NoNext = noNext;
      // ToArray copies the rules, so rules the builder adds after Build do not reach an already
      // built plan.
      Rules = rules.ToArray();
      // Flattened in rule order without removing duplicates, so a processor named by two rules
      // appears twice. Fallback rules add nothing.
      Processors = Rules.SelectMany(rule => rule.Processors).ToArray();
    }

    [NotNull]
    public Func<AsyncInfrastructureFrame<TValue, TStackFrame>> NoNext { get; }
    [NotNull]
    public IReadOnlyList<INextRule<TValue, TStackFrame>> Rules { get; }
    [NotNull]
    public IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> Processors { get; }
  }

  /// <summary>
  /// Entry point for fluent plan construction, for example
  /// Create(noNext).To(p).Fallback(map).Build().
  /// </summary>
  internal static class ProcessorPlan
  {
    [NotNull]
    public static ProcessorPlanBuilder<TValue, TStackFrame> Create<TValue, TStackFrame>([NotNull] Func<AsyncInfrastructureFrame<TValue, TStackFrame>> noNext)
      where TValue : class
    {
      return new ProcessorPlanBuilder<TValue, TStackFrame>(noNext);
    }

    internal sealed class ProcessorPlanBuilder<TValue, TStackFrame>
      where TValue : class
    {
      private readonly Func<AsyncInfrastructureFrame<TValue, TStackFrame>> myNoNext;
      private readonly List<INextRule<TValue, TStackFrame>> myRules;

      public ProcessorPlanBuilder([NotNull] Func<AsyncInfrastructureFrame<TValue, TStackFrame>> noNext)
      {
        myNoNext = noNext;
        myRules = new List<INextRule<TValue, TStackFrame>>();
      }

      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> To<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor, [NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        // A null payload factory makes NextRule fall back to the empty payload.
        return To(processor, null, map);
      }
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> To<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        return To<TChild>(processor, null, child => child);
      }
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> To<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor, [NotNull] Func<ProcessorPayload<TValue, TStackFrame>> createChildPayload)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        return To(processor, createChildPayload, child => child);
      }
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> To<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor, [CanBeNull] Func<ProcessorPayload<TValue, TStackFrame>> createChildPayload, [NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        // A single processor is wrapped in an array. The true flag marks the rule as
        // inline-eligible, and that flag is the only difference from DirectOnly.
        myRules.Add(new NextRule<TValue, TStackFrame, TChild>(new IAsyncFramesProcessor<TValue, TStackFrame>[] { processor }, true, createChildPayload, map));
        return this;
      }

      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> ToMany<TChild>([NotNull] IEnumerable<IAsyncFramesProcessor<TChild, TValue, TStackFrame>> processors, [NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        return ToMany(processors, null, map);
      }
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> ToMany<TChild>([NotNull] IEnumerable<IAsyncFramesProcessor<TChild, TValue, TStackFrame>> processors, [CanBeNull] Func<ProcessorPayload<TValue, TStackFrame>> createChildPayload, [NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        // The processor sequence is enumerated once, when NextRule copies it, so later changes to
        // the source are not seen.
        myRules.Add(new NextRule<TValue, TStackFrame, TChild>(processors, true, createChildPayload, map));
        return this;
      }

      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> Fallback([NotNull] Func<AsyncInfrastructureFrame<TValue, TStackFrame>, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
      {
        // TChild is the base frame type here, so FallbackRule's cast of any child frame to it
        // always succeeds.
        myRules.Add(new FallbackRule<TValue, TStackFrame, AsyncInfrastructureFrame<TValue, TStackFrame>>(map));
        return this;
      }

      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> DirectOnly<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor, [NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        return DirectOnly(processor, null, map);
      }
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> DirectOnly<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        return DirectOnly(processor, null, x => x);
      }
      /// <summary>
      /// Takes a processor that is not typed by its child frame. The identity map returns the child
      /// frame unchanged.
      /// </summary>
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> DirectOnly([NotNull] IAsyncFramesProcessor<TValue, TStackFrame> processor, [CanBeNull] Func<ProcessorPayload<TValue, TStackFrame>> createChildPayload)
      {
        myRules.Add(
          new NextRule<TValue, TStackFrame, AsyncInfrastructureFrame<TValue, TStackFrame>>(new IAsyncFramesProcessor<TValue, TStackFrame>[] { processor }, false, createChildPayload, child => child));
        return this;
      }
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> DirectOnly<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor, [CanBeNull] Func<ProcessorPayload<TValue, TStackFrame>> createChildPayload)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        return DirectOnly(processor, createChildPayload, child => child);
      }
      [NotNull]
      public ProcessorPlanBuilder<TValue, TStackFrame> DirectOnly<TChild>([NotNull] IAsyncFramesProcessor<TChild, TValue, TStackFrame> processor, [CanBeNull] Func<ProcessorPayload<TValue, TStackFrame>> createChildPayload, [NotNull] Func<TChild, AsyncInfrastructureFrame<TValue, TStackFrame>> map)
        where TChild : AsyncInfrastructureFrame<TValue, TStackFrame>
      {
        // The false flag makes the rule not inline-eligible. Apart from that it matches the To
        // overload.
        myRules.Add(new NextRule<TValue, TStackFrame, TChild>(new IAsyncFramesProcessor<TValue, TStackFrame>[] { processor }, false, createChildPayload, map));
        return this;
      }

      [NotNull]
      public ProcessorPlan<TValue, TStackFrame> Build()
      {
        // Build may be called more than once. Each call snapshots the rules added so far.
        return new ProcessorPlan<TValue, TStackFrame>(myNoNext, myRules);
      }
    }
  }
}
