/*
 * Recognizes WaitAsync frames and plans how to build a WaitAsyncFrame for them. BuildPlan pairs an
 * empty-entry factory with a rebase of this processor's own result onto the current frame. It
 * wraps a result of the task-completion-action processor from the context registry through the
 * CancellationPromise factory.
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
	internal sealed class WaitAsyncProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<WaitAsyncFrame<TValue, TStackFrame>, TValue, TStackFrame>
		where TValue : class
	{
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
		{
			// A single classifier check decides the match.
			return classifier.IsWaitAsync(frame);
		}
		
		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
		{
			return ProcessorPlan
				.Create<TValue, TStackFrame>(() => WaitAsyncFrame<TValue, TStackFrame>.Empty(frame))
				.DirectOnly(this, waitAsync => waitAsync.Rebase(frame))
				.To(context.Registry.TaskCompletionActionProcessor, continuation => WaitAsyncFrame<TValue, TStackFrame>.CancellationPromise(frame, continuation))
				.Build();
		}
	}
}
