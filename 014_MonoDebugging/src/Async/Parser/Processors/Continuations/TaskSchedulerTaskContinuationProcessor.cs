/*
 * Handles a frame that runs a TaskScheduler await-task continuation. It reads the continuation's
 * delegate from the frame's this reference. If a method matcher can be made for that delegate, it
 * wraps the delegate in a TaskActionProcessor. The plan then chains through the
 * await-task-continuation, run-callback and inline-or-queue processors. It adds the action
 * processor as a direct-only route when one exists, and ends with an unresolved-continuation
 * fallback.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.FrameMatchers;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Frames.Classification;
using Mono.Debugging.Frames.Processing.Stack;

namespace Mono.Debugging.Async.Parser.Processors.Continuations {
	[DebuggerSessionComponent]
	internal sealed class TaskSchedulerTaskContinuationProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>, ITaskContinuationProcessor<TValue, TStackFrame>
			where TValue : class {
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) {
			return classifier.IsTaskSchedulerAwaitTaskContinuationRun(frame);
		}
		
		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context,
				IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload) {
			// Resolved before the plan is built, so the same processor can be handed to the
			// run-callback step and added as a direct route. It is null whenever frame is null, as
			// it is when inline rules are requested.
			var actionProcessor = CreateProcessorForAction(context, frame);
			var builder = ProcessorPlan.Create<TValue, TStackFrame>(() => new NoContinuationFrame<TValue, TStackFrame>(frame));
			builder.To(context.Registry.AwaitTaskContinuationProcessor, continuation => continuation)
					.To(
						context.Registry.AwaitTaskContinuationRunCallbackProcessor,
						() => ProcessorPayload<TValue, TStackFrame>.ForAction(actionProcessor)
						)
					.To(context.Registry.InlineIfPossibleOrElseQueueProcessor, continuation => continuation);
			// The direct route is added only when a delegate processor exists, so DirectOnly never
			// receives null.
			if(actionProcessor != null) {
				builder.DirectOnly(actionProcessor, action => action);
			}
			// otherwise, return an unresolved continuation step with the original frame
			builder.Fallback(next => new UnresolvedContinuationFrame<TValue, TStackFrame>(frame, next));
			return builder.Build();
		}

		[CanBeNull]
		private static TaskActionProcessor<TValue, TStackFrame> CreateProcessorForAction([NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [CanBeNull] IStackFrame<TStackFrame> frame) {
			// Null propagation at each step means a null frame, a missing this reference, or a
			// value that cannot be viewed as an await task continuation all yield null without
			// throwing.
			var actionPayload = frame?.TryGetThisReference<TValue, TStackFrame>()?
					.AsTypedObjectSafeNoThrow<AwaitTaskContinuationDecorator<TValue>, TValue>(context.Options);
			
			var action = actionPayload?.GetAction();

			if(action == null) {
				return null;
			}

			// A matcher is needed to recognise the action's method in frames. If none can be made,
			// the delegate is dropped and null is returned.
			var frameMatcher = MethodFrameMatcher<TValue, TStackFrame>.TryCreate(action, context.Options);
			if(frameMatcher != null) {
				return new TaskActionProcessor<TValue, TStackFrame>(frameMatcher, frame, action); 
			}
			return null;
		}
	}	
}
