/*
 * Handles run-or-schedule-action frames that carry a state machine box. Its plan defaults to a
 * NoContinuationFrame and otherwise tries each registered state machine wrapper processor. A
 * wrapper frame it gets back is wrapped in a StateMachineContinuationFrame tied to this frame.
 */
using Autofac;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors.Continuations
{
    [DebuggerSessionComponent]
    internal sealed class
        RunOrScheduleActionProcessor<TValue, TStackFrame> :
        AsyncFramesProcessorBase<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>,
        ITaskContinuationProcessor<TValue, TStackFrame>
        where TValue : class
    {
        public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) =>
            classifier.IsAwaitTaskContinuationRunOrScheduleActionWithStateMachineBox(frame);

        protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
            AsyncStackParsingContext<TValue, TStackFrame> context,
            IStackFrame<TStackFrame> frame,
            ProcessorPayload<TValue, TStackFrame> payload) =>
            ProcessorPlan.Create<TValue, TStackFrame>(() => new NoContinuationFrame<TValue, TStackFrame>(frame))
                .ToMany<StateMachineWrapperFrame<TValue, TStackFrame>>(
                context.Registry.StateMachineWrapperProcessors,
                moveNext => new StateMachineContinuationFrame<TValue, TStackFrame>(frame, moveNext))
            .Build();
    }
}
