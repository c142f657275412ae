/*
 * Recognizes frames matched by any of four unwrap-promise classifier checks and plans how each
 * becomes an UnwrapPromiseFrame. BuildPlan rebases this processor's own result onto the current
 * frame. It also maps results of the task-completion-action and task-promise-completion processors
 * from the context registry.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Evaluation.Expressions;

namespace Mono.Debugging.Async.Parser.Processors
{
	[DebuggerSessionComponent]
	internal sealed class UnwrapPromiseProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<UnwrapPromiseFrame<TValue, TStackFrame>, TValue, TStackFrame>
		where TValue : class
	{
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
		{
			return classifier.IsUnwrapPromiseConstructor(frame) || classifier.IsUnwrapPromiseProcessCompletedOuterTask(frame) || classifier.IsTaskCreateUnwrapPromise(frame) || classifier.IsUnwrapPromiseProcessInnerTask(frame);
		}
		
		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
		{
			return ProcessorPlan
				.Create<TValue, TStackFrame>(() => UnwrapPromiseFrame<TValue, TStackFrame>.Empty(frame))
				.DirectOnly(this, unwrapPromise => unwrapPromise.Rebase(frame))
				.To(context.Registry.TaskCompletionActionProcessor, continuation => FromTaskCompletion(frame, continuation))
				.To(context.Registry.TaskPromiseCompletionProcessor, completion => UnwrapPromiseFrame<TValue, TStackFrame>.Completion(frame, completion))
				.Build();
		}

		[NotNull]
		private static UnwrapPromiseFrame<TValue, TStackFrame> FromTaskCompletion([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] ContinuationFrame<TValue, TStackFrame> continuationFrame)
		{
			// The as cast yields null for a null argument and for any other ContinuationFrame
			// subtype. Both cases fall back to an empty UnwrapPromiseFrame for the current frame.
			var continuation = continuationFrame as TaskCompletionActionFrame<TValue, TStackFrame>;
			if (continuation != null)
				return UnwrapPromiseFrame<TValue, TStackFrame>.Completion(frame, continuation.CompletionFrame);

			return UnwrapPromiseFrame<TValue, TStackFrame>.Empty(frame);
		}
	}
}
