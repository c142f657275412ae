/*
 * Recognizes WhenAny frames and plans how to build a TaskWhenAnyFrame for them. Matches accepts a
 * frame when either WhenAny classifier check holds. BuildPlan pairs an empty-entry factory with a
 * rebase of this processor's own result. It maps results of the CommonCwAnyLogicProcessor and the
 * task-completion-action processor, both taken from the context registry and tied to the current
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
	internal sealed class TaskWhenAnyProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskWhenAnyFrame<TValue, TStackFrame>, TValue, TStackFrame>
		where TValue : class
	{
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
		{
			return classifier.IsWhenAny(frame) || classifier.IsWhenAnyCore(frame);
		}
		
		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
		{
			return ProcessorPlan
				.Create<TValue, TStackFrame>(() => TaskWhenAnyFrame<TValue, TStackFrame>.Empty(frame))
				.DirectOnly(this, whenAny => whenAny.Rebase(frame))
				.To(context.Registry.CommonCwAnyLogicProcessor, commonCwAny => TaskWhenAnyFrame<TValue, TStackFrame>.CommonCwAny(frame, commonCwAny))
				.To(context.Registry.TaskCompletionActionProcessor, continuation => TaskWhenAnyFrame<TValue, TStackFrame>.Continuation(frame, continuation))
				.Build();
		}
	}
}
