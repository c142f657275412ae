/*
 * Applies a processor plan to one frame. It first finds the processor for the frame at index minus
 * one, then looks for a route from the plan's rules to that processor. A route is either one rule
 * that accepts the processor directly, or a chain of inlining rules found by breadth-first search
 * up to three levels deep. The chosen route is rebuilt as a linked list from the matched leaf back
 * to a plan rule. Dispatch then runs the leaf processor and folds its result through each rule on
 * the way out. With no next processor the plan's fallback is returned, and with no route an
 * exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Exceptions;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Async.Parser.Processors.Plan.Rules;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors.Base
{
  internal static partial class ProcessorPlanApplier<TValue, TStackFrame> where TValue : class
  {
    public static AsyncInfrastructureFrame<TValue, TStackFrame> Apply(
      [NotNull]AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull]IAsyncFramesProcessor<TValue, TStackFrame> processor,
      [NotNull]IStackFrame<TStackFrame> frame,
      [NotNull]ProcessorPlan<TValue, TStackFrame> plan)
    {
      var next = context.GetNextProcessor(frame.Index - 1, plan.Processors);
      if (next == null)
        return plan.NoNext();

      // The direct match is tried first, so a rule that accepts the next processor outright wins
      // even when an inlined route also exists.
      var path = DirectPathProvider.GetPath(plan, next) ?? InlinedPathProvider.GetPath(context, processor, frame, plan, next);
      if (path != null)
        return Dispatch(context, path);

      throw new NotHandledNextProcessorException<TValue, TStackFrame>(processor, frame, context.Frames, next);
    }

    [NotNull]
    private static AsyncInfrastructureFrame<TValue, TStackFrame> Dispatch(
      [NotNull]AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull]PresentNode node)
    {
      // The do-while applies at least one rule, so a direct path, whose Next is null, still passes
      // its result through its single rule. For leaf rule R3 under P2 (rule R2) under P1 (rule
      // R1), the result goes through R3, then R2, then R1.
      var result = node.Processor.Process(context, node.Frame, node.Payload);
      ProcessorNode current = node;
      do
      {
        result = current.ParentRule.ProcessChildResult(result);
        current = current.Next;
      } while (current != null);

      return result;
    }

    private static class DirectPathProvider
    {
      public static PresentNode GetPath([NotNull]ProcessorPlan<TValue, TStackFrame> plan,
        [NotNull]ProcessorWithFrame<TValue, TStackFrame> next)
      {
        // Plan rule order sets priority, and the child payload is created fresh for the match.
        var matchedRule = plan.Rules.FirstOrDefault(rule => rule.Matches(next.Processor));
        return matchedRule == null ? null : new PresentNode(next, matchedRule, matchedRule.CreateChildPayload(), null);
      }
    }

    private static class InlinedPathProvider
    {
      private const int OurMaxInlineDepth = 3;

      public static PresentNode GetPath(
        [NotNull]AsyncStackParsingContext<TValue, TStackFrame> context,
        [NotNull]IAsyncFramesProcessor<TValue, TStackFrame> currentProcessor,
        [NotNull]IStackFrame<TStackFrame> currentFrame,
        [NotNull]ProcessorPlan<TValue, TStackFrame> plan,
        [NotNull]ProcessorWithFrame<TValue, TStackFrame> next)
      {
        var queue = new Queue<Node>();
        var parents = new Dictionary<Node, Node>();

        // Only inline-eligible plan rules seed the search. All processors of one rule share the
        // single payload object it created.
        foreach (var rule in plan.Rules.Where(candidate => candidate.InlineEligible))
        {
          var payload = rule.CreateChildPayload();
          foreach (var childProcessor in rule.Processors)
            queue.Enqueue(new Node(childProcessor, payload, rule));
        }

        // Each pass takes exactly the nodes queued before it began, so depth counts levels. Nodes
        // still queued after level 3 are dropped.
        for (var depth = 1; queue.Count > 0 && depth <= OurMaxInlineDepth; depth++)
        {
          var matched = new List<Node>();
          for (var count = queue.Count; count > 0; count--)
          {
            var current = queue.Dequeue();
            // A matched node is not expanded further. Matches are gathered over the whole level
            // before deciding, so one shallow match beats deeper ones, while two matches at the
            // same depth are ambiguous.
            if (ReferenceEquals(current.Processor, next.Processor))
            {
              matched.Add(current);
              continue;
            }

            // Processors that don't implement ISupportInlining add no children. Expansion uses the
            // node's own payload.
            foreach (var rule in GetInlineRules(current.Processor, context, current.Payload))
            {
              var payload = rule.CreateChildPayload();
              foreach (var childProcessor in rule.Processors)
              {
                var child = new Node(childProcessor, payload, rule);
                queue.Enqueue(child);
                // Seed nodes never get a parent entry, which is where path restoration stops.
                parents[child] = current;
              }
            }
          }

          if (matched.Count == 1)
            return RestorePath(next, matched[0], parents);

          if (matched.Count > 1)
            throw new AmbiguousStackException<TValue, TStackFrame>(currentProcessor, currentFrame, context.Frames, next,
              matched.Select(node => RestorePath(next, node, parents).ToString()));
        }

        return null;
      }

      [NotNull]
      private static IEnumerable<INextRule<TValue, TStackFrame>> GetInlineRules(
        [NotNull]IAsyncFramesProcessor<TValue, TStackFrame> processor,
        [NotNull]AsyncStackParsingContext<TValue, TStackFrame> context,
        ProcessorPayload<TValue, TStackFrame> payload) =>
        processor is ISupportInlining<TValue, TStackFrame> supportInlining
          ? supportInlining.GetInlineRules(context, payload)
          : Array.Empty<INextRule<TValue, TStackFrame>>();

      /// <summary>
      /// Builds the leaf as a node bound to the next frame and its ancestors as inlined nodes,
      /// ending at the seed node from a plan rule.
      /// </summary>
      [NotNull]
      private static PresentNode RestorePath([NotNull]ProcessorWithFrame<TValue, TStackFrame> next,
        [NotNull]Node leafNode,
        [NotNull]Dictionary<Node, Node> parents) =>
        new PresentNode(next, leafNode.ParentRule, leafNode.Payload, RestorePath(GetParent(leafNode, parents), parents));

      [CanBeNull]
      private static InlinedNode RestorePath([CanBeNull]Node leafNode, [NotNull]Dictionary<Node, Node> parents) =>
        leafNode == null
          ? null
          : new InlinedNode(leafNode.Processor, leafNode.ParentRule, leafNode.Payload, RestorePath(GetParent(leafNode, parents), parents));

      [CanBeNull]
      private static Node GetParent([NotNull]Node node, [NotNull]Dictionary<Node, Node> parents) =>
        parents.TryGetValue(node, out var parent) ? parent : null;

      /// <summary>
      /// Search-time node. Payload and ParentRule come from the rule that produced it, and lookups
      /// in the parents map rely on reference identity.
      /// </summary>
      private class Node
      {
        public Node([NotNull]IAsyncFramesProcessor<TValue, TStackFrame> processor,
          ProcessorPayload<TValue, TStackFrame> payload,
          [NotNull]INextRule<TValue, TStackFrame> parentRule)
        {
          Processor = processor;
          Payload = payload;
          ParentRule = parentRule;
        }

        [NotNull]
        public IAsyncFramesProcessor<TValue, TStackFrame> Processor { get; }
        public ProcessorPayload<TValue, TStackFrame> Payload { get; }
        [NotNull]
        public INextRule<TValue, TStackFrame> ParentRule { get; }
      }
    }

    private abstract class ProcessorNode
    {
      protected ProcessorNode([NotNull]IAsyncFramesProcessor<TValue, TStackFrame> processor,
        [NotNull]INextRule<TValue, TStackFrame> parentRule,
        ProcessorPayload<TValue, TStackFrame> payloadFromParent,
        [CanBeNull]InlinedNode nextNode)
      {
        Processor = processor;
        ParentRule = parentRule;
        Payload = payloadFromParent;
        Next = nextNode;
      }

      [NotNull]
      public IAsyncFramesProcessor<TValue, TStackFrame> Processor { get; }
      [NotNull]
      public INextRule<TValue, TStackFrame> ParentRule { get; }
      public ProcessorPayload<TValue, TStackFrame> Payload { get; }
      [CanBeNull]
      public InlinedNode Next { get; }

      /// <summary>
      /// Recursion prints ancestors first, giving "P1 -&gt; P2 -&gt; Leaf".
      /// </summary>
      public override string ToString()
      {
        var name = Processor.GetType().Name;
        return Next != null ? $"{Next} -> {name}" : name;
      }
    }

    private class InlinedNode : ProcessorNode
    {
      public InlinedNode([NotNull]IAsyncFramesProcessor<TValue, TStackFrame> processor,
        [NotNull]INextRule<TValue, TStackFrame> parentRule,
        ProcessorPayload<TValue, TStackFrame> payloadFromParent,
        [CanBeNull]InlinedNode nextNode) : base(processor, parentRule, payloadFromParent, nextNode)
      {
      }
    }

    private partial class PresentNode : ProcessorNode
    {
      [NotNull]
      public IStackFrame<TStackFrame> Frame { get; }
    }
  }
}
