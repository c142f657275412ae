/*
 * Recognizes stack frames that pass any of three wait-all classifier checks and plans how each
 * becomes a TaskWaitAllFrame. BuildPlan pairs an empty-entry factory with a rebase of this
 * processor's own result onto the current frame. It also adds mappings for results of the
 * execute-with-thread-local and ManualResetEventSlim wait processors, both taken from the context
 * registry. Every mapping attaches the current frame, so the built entry refers to this stack
 * frame whichever processor produced the inner result.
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
	internal sealed class TaskWaitAllProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskWaitAllFrame<TValue, TStackFrame>, TValue, TStackFrame>
		where TValue : class
	{
		/// <summary>
		/// True when any of the three wait-all checks holds; the || chain stops at the first check
		/// that returns true.
		/// </summary>
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
		{
			return classifier.IsWaitAll(frame) || classifier.IsWaitAllCore(frame) || classifier.IsWaitAllBlockingCore(frame);
		}
		
		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
		{
			return ProcessorPlan
				.Create<TValue, TStackFrame>(() => TaskWaitAllFrame<TValue, TStackFrame>.Empty(frame))
				.DirectOnly(this, waitAll => waitAll.Rebase(frame))
				.To(context.Registry.ExecuteWithThreadLocalProcessor, executeWithThreadLocal => FromExecuteWithThreadLocal(executeWithThreadLocal, frame))
				.To(context.Registry.ManualResetEventSlimWaitProcessor, manualResetEventSlimWait => FromManualResetEventSlimWait(manualResetEventSlimWait, frame))
				.Build();
		}

		/// <summary>
		/// Forwards the inner entry and the current frame to the matching factory; the frame is
		/// passed on as given, so a null frame reaches the factory as null.
		/// </summary>
		private static TaskWaitAllFrame<TValue, TStackFrame> FromExecuteWithThreadLocal([NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocalFrame, [CanBeNull] IStackFrame<TStackFrame> frame)
		{
			return TaskWaitAllFrame<TValue, TStackFrame>.WithExecuteWithThreadLocal(frame, executeWithThreadLocalFrame);
		}

		private static TaskWaitAllFrame<TValue, TStackFrame> FromManualResetEventSlimWait([NotNull] ManualResetEventSlimWaitFrame<TValue, TStackFrame> manualResetEventSlimWaitFrame, [CanBeNull] IStackFrame<TStackFrame> frame)
		{
			return TaskWaitAllFrame<TValue, TStackFrame>.WithManualResetEventSlimWait(frame, manualResetEventSlimWaitFrame);
		}
	}
}
