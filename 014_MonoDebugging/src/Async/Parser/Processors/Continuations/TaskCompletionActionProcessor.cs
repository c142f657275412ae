/*
 * Recognises a frame that invokes an ITaskCompletionAction whose method belongs to a
 * System.Threading.Tasks.Task type, and plans how to continue past it. The plan starts from a
 * NoContinuationFrame for this frame. It offers one route, through the registry's task promise
 * completion processor, whose result is wrapped in a TaskCompletionActionFrame together with the
 * frame.
 */
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Frames.Classification;
using Mono.Debugging.Frames.Processing.Stack;

namespace Mono.Debugging.Async.Parser.Processors.Continuations {
	[DebuggerSessionComponent]
	internal class TaskCompletionActionProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>, ITaskContinuationProcessor<TValue, TStackFrame>
			where TValue : class {
		public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) {
			if(!classifier.IsITaskCompletionActionInvoke(frame)) {
				return false;
			}
			// A frame with no resolved method has no owner type to check, so it is rejected before
			// the type test would dereference null.
			var method = frame.PhysicalAdapter.Method;
			if(method == null) {
				return false;
			}
			// Both checks must pass: the classifier's invoke test and an owner type test against
			// Task by its full name.
			return MetadataTypeLiteEx.IsInstanceOfType(method.OwnerType, "System.Threading.Tasks.Task");
		}

		protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context,
				IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload) {
			// The lambdas capture frame, which is null when the base class builds this plan for
			// GetInlineRules.
			return ProcessorPlan.Create<TValue, TStackFrame>(() => new NoContinuationFrame<TValue, TStackFrame>(frame))
					.To(context.Registry.TaskPromiseCompletionProcessor, completion => new TaskCompletionActionFrame<TValue, TStackFrame>(frame, completion))
					.Build();
		}
	}	
}
