/*
 * Recognizes WhenAll frames and plans how to build a TaskWhenAllFrame for them. BuildPlan pairs an
 * empty-entry factory with a rebase of this processor's own result onto the current frame. It adds
 * one mapping that wraps a result of the task-completion-action processor, taken from the context
 * registry, as the entry's continuation.
 */
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Evaluation.Expressions;

namespace Mono.Debugging.Async.Parser.Processors
{
	[DebuggerSessionComponent]
	internal sealed class TaskWhenAllProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskWhenAllFrame<TValue, TStackFrame>, TValue, TStackFrame>
		where TValue : class
	{
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
		{
			// Only one classifier check decides the match here, unlike the wait processors.
			return classifier.IsWhenAll(frame);
		}
		
		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
		{
			return ProcessorPlan
				.Create<TValue, TStackFrame>(() => TaskWhenAllFrame<TValue, TStackFrame>.Empty(frame))
				.DirectOnly(this, whenAll => whenAll.Rebase(frame))
				.To(context.Registry.TaskCompletionActionProcessor, continuation => TaskWhenAllFrame<TValue, TStackFrame>.Continuation(frame, continuation))
				.Build();
		}
	}
}
