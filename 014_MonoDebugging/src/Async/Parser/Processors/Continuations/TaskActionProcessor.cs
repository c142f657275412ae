/*
 * Turns a frame that runs one known continuation delegate into an ActionContinuationFrame. The
 * processor is built with three things: a matcher for the delegate's method, the frame where the
 * continuation was found, and the delegate itself. Process ignores its payload and links the new
 * frame to whatever processor the context reports for the frame at the preceding index.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.FrameMatchers;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Continuations.Utils;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Frames.Classification;
using Mono.Debugging.Frames.Processing.Stack;

namespace Mono.Debugging.Async.Parser.Processors.Continuations {
	internal class TaskActionProcessor<TValue, TStackFrame> : ProcessorFromMatcher<ActionContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>
			where TValue : class {
		/// <summary>
		/// The frame where the continuation was found is kept apart from the frame this processor
		/// later matches, and both go into the result.
		/// </summary>
		private readonly IStackFrame<TStackFrame> myOriginalFrame;

		public TaskActionProcessor([NotNull] IFrameMatcher<TStackFrame> matcher, [NotNull] IStackFrame<TStackFrame> originalFrame, [NotNull]IDelegateValueRole<TValue> action) : base(matcher) {
			myOriginalFrame = originalFrame;
			Action = action;
		}
		
		[NotNull]
		public IDelegateValueRole<TValue> Action { get; }
		
		public override ActionContinuationFrame<TValue, TStackFrame> Process(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload) {
			return ProcessAction(context, frame);
		}
		
		[NotNull]
		private ActionContinuationFrame<TValue, TStackFrame> ProcessAction([NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [NotNull] IStackFrame<TStackFrame> frame) {
			// Looks up the processor for the frame one index lower. When none exists, the
			// continuation frame gets a null next entry instead of failing.
			var payload = context.GetNextProcessor(frame.Index - 1);
			return new ActionContinuationFrame<TValue, TStackFrame>(
					myOriginalFrame,
					frame,
					Action,
					payload?.Process(context),
					context
				);
		}		
	}	
}
