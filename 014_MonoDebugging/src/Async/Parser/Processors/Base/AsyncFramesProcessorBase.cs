/*
 * Gives async-frame processors one shared flow. A subclass describes its work as a plan. Process
 * applies that plan to a real stack frame and casts the result to the concrete frame type.
 * GetInlineRules builds the same plan with no frame and exposes only the rules marked as
 * inline-eligible.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Async.Parser.Processors.Plan.Rules;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Frames.Classification;
using Mono.Debugging.Frames.Processing.Stack;

namespace Mono.Debugging.Async.Parser.Processors.Base {
	internal abstract class AsyncFramesProcessorBase<TAsyncFrame, TValue, TStackFrame> : 
			ISupportInlining<TValue, TStackFrame>,
			IAsyncFramesProcessor<TAsyncFrame, TValue, TStackFrame>
			where TAsyncFrame : AsyncInfrastructureFrame<TValue, TStackFrame>
			where TValue : class {
		public abstract bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame);

		[NotNull]
		protected abstract ProcessorPlan<TValue, TStackFrame> BuildPlan([NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, 
				[CanBeNull] IStackFrame<TStackFrame> frame,
				ProcessorPayload<TValue, TStackFrame> payload);
		/// <summary>
		/// BuildPlan runs again on every call, so the plan follows the current context and payload.
		/// The applier's result is cast to TAsyncFrame, so a plan that yields any other frame type
		/// throws InvalidCastException here.
		/// </summary>
		public TAsyncFrame Process(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload) {
			var plan = BuildPlan(context, frame, payload);
			return (TAsyncFrame)ProcessorPlanApplier<TValue, TStackFrame>.Apply(context, this, frame, plan);
		}

		AsyncInfrastructureFrame<TValue, TStackFrame> IAsyncFramesProcessor<TValue, TStackFrame>.Process(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload) 
			=> Process(context, frame, payload);

		/// <summary>
		/// Passes null for the frame, which BuildPlan's CanBeNull annotation allows, so every
		/// subclass plan must cope with a missing frame. Rules are filtered by InlineEligible
		/// lazily, when the caller enumerates them.
		/// </summary>
		public IEnumerable<INextRule<TValue, TStackFrame>> GetInlineRules(AsyncStackParsingContext<TValue, TStackFrame> context, ProcessorPayload<TValue, TStackFrame> payload) {
			return BuildPlan(context, null, payload).Rules.Where(rule => rule.InlineEligible);
		}
	}
}
