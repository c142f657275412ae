/*
 * Recognizes Task wait frames that pass the public wait check or either of two internal wait
 * checks, and plans how each becomes a TaskWaitFrame. BuildPlan pairs an empty-entry factory with
 * a rebase of this processor's own result. It also maps results of the execute-with-thread-local
 * and spin-then-blocking-wait processors from the context registry. The two private helpers only
 * forward the current frame and the inner entry to the matching TaskWaitFrame factory.
 */
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Evaluation.Expressions;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Processors
{
	[DebuggerSessionComponent]
	internal sealed class TaskWaitProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskWaitFrame<TValue, TStackFrame>, TValue, TStackFrame>
		where TValue : class
	{
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
		{
			return classifier.IsWait(frame) || classifier.IsInternalWait(frame) || classifier.IsInternalWaitCore(frame);
		}

		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
		{
			return ProcessorPlan
                .Create<TValue, TStackFrame>(() => TaskWaitFrame<TValue, TStackFrame>.Empty(frame))
                .DirectOnly(this, wait => wait.Rebase(frame))
				.To(context.Registry.ExecuteWithThreadLocalProcessor, executeWithThreadLocal => FromExecuteWithThreadLocal(executeWithThreadLocal, frame))
				.To(context.Registry.SpinThenBlockingWaitProcessor, spinThenBlockingWait => FromSpinThenBlockingWait(spinThenBlockingWait, frame))
				.Build();
		}

		private static TaskWaitFrame<TValue, TStackFrame> FromExecuteWithThreadLocal([NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocalFrame, [CanBeNull] IStackFrame<TStackFrame> frame)
		{
			return TaskWaitFrame<TValue, TStackFrame>.ExecuteWithThreadLocal(frame, executeWithThreadLocalFrame);
		}

		private static TaskWaitFrame<TValue, TStackFrame> FromSpinThenBlockingWait([NotNull] SpinThenBlockingWaitFrame<TValue, TStackFrame> spinThenBlockingWaitFrame, [CanBeNull] IStackFrame<TStackFrame> frame)
		{
			return TaskWaitFrame<TValue, TStackFrame>.SpinThenBlockingWait(frame, spinThenBlockingWaitFrame);
		}
	}
}
