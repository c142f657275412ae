/*
 * Recognizes wait-any frames and plans how to build a TaskWaitAnyFrame from them. Matches accepts
 * a frame when either wait-any classifier check holds. BuildPlan supplies an empty-entry factory
 * and rebases a result of this same processor onto the current frame. It wraps results of the Task
 * wait and task-completion-action processors from the context registry, each tied to the current
 * frame.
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
	internal sealed class TaskWaitAnyProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskWaitAnyFrame<TValue, TStackFrame>, TValue, TStackFrame>
		where TValue : class
	{
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
		{
			return classifier.IsWaitAny(frame) || classifier.IsWaitAnyCore(frame);
		}
		
		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
		{
			return ProcessorPlan
				.Create<TValue, TStackFrame>(() => TaskWaitAnyFrame<TValue, TStackFrame>.Empty(frame))
				.DirectOnly(this, waitAny => waitAny.Rebase(frame))
				.To(context.Registry.TaskWaitProcessor, wait => TaskWaitAnyFrame<TValue, TStackFrame>.Wait(frame, wait))
                .To(context.Registry.TaskCompletionActionProcessor, continuation => TaskWaitAnyFrame<TValue, TStackFrame>.Continuation(frame, continuation))
				.Build();
		}
	}
}
