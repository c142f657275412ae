using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.EvaluateResultValueTracker
{
    public interface IEvaluateResultHolder<TValue> : IEvaluateResultHolder
    {
        /// <summary>
        /// Null when the evaluation did not succeed. The struct is wrapped in Nullable, so test
        /// HasValue before reading its fields.
        /// </summary>
        SuccessEvalInfo? SuccessEvalResult { get; }

        int CreatedSyntheticVariablesCountWithinCall { get; }

        ulong DomainId { get; }

        IValue<TValue> Value { get; set; }

        /// <summary>
        /// Mutable value type carrying the value, full metadata type and lite type of a successful
        /// evaluation. Because it is a struct, changing a copy through a setter never changes the
        /// info held by the result holder.
        /// </summary>
        public struct SuccessEvalInfo : IEquatable<SuccessEvalInfo>
        {
            private TValue evalSuccessValue;

            private IMetadataType evalSuccessType;

            private IMetadataTypeLite typeLite;

            public TValue EvalSuccessValue
            {
                readonly get
                {
                    return this.evalSuccessValue;
                }
                set
                {
                    this.evalSuccessValue = value;
                }
            }

            public IMetadataType EvalSuccessType
            {
                readonly get
                {
                    return this.evalSuccessType;
                }
                set
                {
                    this.evalSuccessType = value;
                }
            }

            public IMetadataTypeLite TypeLite
            {
                readonly get
                {
                    return this.typeLite;
                }
                set
                {
                    this.typeLite = value;
                }
            }

            public SuccessEvalInfo(TValue EvalSuccessValue, IMetadataType EvalSuccessType, IMetadataTypeLite TypeLite)
            {
                this.evalSuccessValue = EvalSuccessValue;
                this.evalSuccessType = EvalSuccessType;
                this.typeLite = TypeLite;
            }

            public override readonly string ToString()
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append("SuccessEvalInfo");
                stringBuilder.Append(" { ");
                if (this.PrintMembers(stringBuilder))
                {
                    stringBuilder.Append(' ');
                }

                stringBuilder.Append('}');
                return stringBuilder.ToString();
            }

            /// <summary>
            /// Always returns true, so ToString always puts a space before the closing brace, e.g.
            /// "SuccessEvalInfo { EvalSuccessValue = 5, EvalSuccessType = T, TypeLite = L }".
            /// </summary>
            private readonly bool PrintMembers(System.Text.StringBuilder builder)
            {
                builder.Append("EvalSuccessValue = ");
                // The cast to object picks the Append(object) overload, which writes nothing for
                // null and calls ToString otherwise.
                builder.Append((object)this.EvalSuccessValue);
                builder.Append(", EvalSuccessType = ");
                builder.Append((object)this.EvalSuccessType);
                builder.Append(", TypeLite = ");
                builder.Append((object)this.TypeLite);
                return true;
            }

            public static bool operator !=(SuccessEvalInfo left, SuccessEvalInfo right)
            {
                return !(left == right);
            }

            public static bool operator ==(SuccessEvalInfo left, SuccessEvalInfo right)
            {
                return left.Equals(right);
            }

            public override readonly int GetHashCode()
            {
                // Hash combines the three fields as ((h(value) * -1521134295) + h(type)) *
                // -1521134295 + h(typeLite). A null field hashes to 0 through
                // EqualityComparer.Default. Any field added to Equals must also be added here, or
                // equal values could hash differently.
                return ((EqualityComparer<TValue>.Default.GetHashCode(this.evalSuccessValue) * -1521134295 + EqualityComparer<IMetadataType>.Default.GetHashCode(this.evalSuccessType)) * -1521134295 + EqualityComparer<IMetadataTypeLite>.Default.GetHashCode(this.typeLite));
            }

            public override readonly bool Equals(object obj)
            {
                // A boxed SuccessEvalInfo of the same TValue unboxes and compares by value. A null
                // argument or any other type gives false.
                if (obj is SuccessEvalInfo)
                {
                    return this.Equals((SuccessEvalInfo)obj);
                }

                return false;
            }

            public readonly bool Equals(SuccessEvalInfo other)
            {
                // Equality is field by field through EqualityComparer.Default, so TValue uses its
                // own Equals and the metadata types use theirs. Two infos count as equal only when
                // all three fields match.
                if (EqualityComparer<TValue>.Default.Equals(this.evalSuccessValue, other.evalSuccessValue) && EqualityComparer<IMetadataType>.Default.Equals(this.evalSuccessType, other.evalSuccessType))
                {
                    return EqualityComparer<IMetadataTypeLite>.Default.Equals(this.typeLite, other.typeLite);
                }

                return false;
            }

            /// <summary>
            /// Order of the out parameters is value, type, lite type, matching the constructor, so
            /// positional deconstruction mirrors construction.
            /// </summary>
            public readonly void Deconstruct(out TValue EvalSuccessValue, out IMetadataType EvalSuccessType, out IMetadataTypeLite TypeLite)
            {
                EvalSuccessValue = this.EvalSuccessValue;
                EvalSuccessType = this.EvalSuccessType;
                TypeLite = this.TypeLite;
            }
        }
    }
}

namespace Mono.Debugging.Backend.DFA
{
    public interface IDFATrackerResults
    {
        IEnumerable<InstructionMethod> FirstLevelCalledMethods { get; }

        /// <summary>
        /// Pairs a call instruction with the method it targets. Record equality compares both
        /// members, so the same method called from two instructions gives two distinct entries.
        /// </summary>
        public record InstructionMethod(Instruction Instruction, IMetadataMethod Method) : IEquatable<InstructionMethod>
        {
            public Instruction Instruction
            {
                get; init;
            } = Instruction;

            public IMetadataMethod Method
            {
                get; init;
            } = Method;

            /// <summary>
            /// Out order matches the primary constructor: instruction first, then method.
            /// </summary>
            public void Deconstruct(out Instruction Instruction, out IMetadataMethod Method)
            {
                Instruction = this.Instruction;
                Method = this.Method;
            }
        }
    }
}
namespace Mono.Debugging.Async.Graph
{
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

    public interface IAsyncGraphCreator<TValue> where TValue : class
    {
        /// <summary>
        /// Turns call stacks and task decorators into graph nodes. The returned collection and
        /// every argument are annotated not null, and the cancellation token is passed so a long
        /// walk over many stacks can be stopped.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        IReadOnlyCollection<IAsyncGraphNode> Create([JetBrains.Annotations.NotNull] IReadOnlyCollection<CallStack> callStacks, [JetBrains.Annotations.NotNull] IReadOnlyCollection<TaskDecorator<TValue>> tasks, [JetBrains.Annotations.NotNull] IValueFetchOptions options, CancellationToken cancellationToken);
    }
}
namespace Mono.Debugging.Async.Graph.Fillers
{
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

    public interface IAsyncGraphFiller<TValue, TThread> where TValue : class
    {
        /// <summary>
        /// Adds nodes and edges to the supplied builder instead of returning them, so several
        /// fillers can contribute to one graph in turn.
        /// </summary>
        void Fill([JetBrains.Annotations.NotNull] AsyncGraphBuilder<TValue, TThread> asyncGraphBuilder, [JetBrains.Annotations.NotNull] IEnumerable<CallStack> callStacks, [JetBrains.Annotations.NotNull] IEnumerable<TaskDecorator<TValue>> tasks, [JetBrains.Annotations.NotNull] IValueFetchOptions options, CancellationToken cancellationToken);
    }
}
namespace Mono.Debugging.Async.Graph.Nodes
{
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

    public interface IAsyncGraphNode
    {
        /// <summary>
        /// Null for a node that is not currently executing. When it is set, it gives the thread and
        /// frames where the node runs.
        /// </summary>
        [CanBeNull]
        IExecutionInfo ExecutionInfo { get; }

        [JetBrains.Annotations.NotNull]
        IReadOnlyCollection<IAsyncGraphNode> WaitsAsynchronously();

        [JetBrains.Annotations.NotNull]
        IReadOnlyCollection<IAsyncGraphNode> WaitsSynchronously();
    }
    public interface IExecutionInfo
    {
        long ThreadId { get; }

        /// <summary>
        /// Null at the end of the chain. Otherwise it gives the node this execution continues into.
        /// </summary>
        [CanBeNull]
        IAsyncGraphNode Next { get; }

        [JetBrains.Annotations.NotNull]
        IEnumerable<IStackFrame> GetFrames();
    }
    public interface ITaskNode<TValue> : IAsyncGraphNode where TValue : class
    {
        [JetBrains.Annotations.NotNull]
        TaskDecorator<TValue> Task { get; }

        /// <summary>
        /// Can be null, since a task need not be backed by an async state machine.
        /// </summary>
        [CanBeNull]
        AsyncStateMachineDecorator<TValue> StateMachine { get; }
    }
    public interface IThreadNode<out TThread> : IAsyncGraphNode
    {
        IThread<TThread> Thread { get; }
    }
}
namespace Mono.Debugging.Async.Parser
{
using Mono.Debugging.Backend.CallStacks;

    public interface IAsyncFramesClassifier
    {
        bool IsRunSynchronously([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInternalRunSynchronously([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWhenAll([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWhenAny([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWhenAnyCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskResultGetter([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskGetResultCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskInnerInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskExecute([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskScheduleAndStart([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskFactoryStartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskInternalStartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsFutureStartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskFactory1StartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskCreateUnwrapPromise([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskExtensionsUnwrap([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInternalWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInternalWaitCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsSpinThenBlockingWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsManualResetEventSlimWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsSetOnInvokeMresInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAsync([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAny([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAnyCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsCancellationPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWhenAllPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTwoTaskWhenAnyPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseConstructor([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseInvokeCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseProcessCompletedOuterTask([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseProcessInnerTask([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAll([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAllCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAllBlockingCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecuteWithThreadLocal([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsFinishContinuations([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsRunContinuations([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRunCallback([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInlineIfPossibleOrElseQueue([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecutionContextRunInternal([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecutionContextRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecutionContextRunFromThreadPoolDispatchLoop([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsSynchronizationContextAwaitTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskSchedulerAwaitTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationThrowAsyncIfNecessary([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskThrowAsync([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAsyncStateMachineBoxMoveNext([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsMoveNextRunnerRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWith([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWithCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAny([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAnyImpl([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsCommonCwAnyLogic([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAll([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAllImpl([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsCommonCwAllLogic([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskPromiseCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskCompletionSourceCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsStateMachineMoveNext([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAsyncStateMachineKickoff([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsCompleteOnInvokePromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWithTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsITaskCompletionActionInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAsyncMethodBuilderCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsPoolingAsyncValueTaskCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsPoolingAsyncValueTaskStateMachineBoxCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRunOrScheduleActionWithAction([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRunOrScheduleActionWithStateMachineBox([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRunOrScheduleActionScheduledPathFrame([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsOutputWaitEtwEventsLambda([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// The namespace may be null, for example for a frame whose owner type has no namespace.
        /// Implementations must accept null.
        /// </summary>
        bool IsFrameworkThreadingNamespace([JetBrains.Annotations.CanBeNull] string ownerNamespace);

        /// <summary>
        /// The owner type may be null and must be handled without throwing.
        /// </summary>
        bool IsTaskSchedulerInheritor([JetBrains.Annotations.CanBeNull] IMetadataTypeLite ownerType);
    }
}
namespace Mono.Debugging.Async.Parser.FrameMatchers
{
    using Mono.Debugging.Backend.CallStacks;

    internal interface IFrameMatcher<in TStackFrame>
    {
        /// <summary>
        /// The classifier is passed in rather than held, so one matcher instance can serve any
        /// classifier.
        /// </summary>
        bool Matches([JetBrains.Annotations.NotNull] IAsyncFramesClassifier classifier, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame);
    }
}
namespace Mono.Debugging.Async.Parser.Processors.Base
{
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Plan.Rules;
using Mono.Debugging.Backend.CallStacks;

    internal interface IAsyncFramesProcessor<TValue, TStackFrame> where TValue : class
    {
        /// <summary>
        /// Lets a caller choose a processor for a frame before calling Process. Process is expected
        /// to run only on frames for which this returned true.
        /// </summary>
        bool Matches([JetBrains.Annotations.NotNull] IAsyncFramesClassifier classifier, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame);

        [JetBrains.Annotations.NotNull]
        AsyncInfrastructureFrame<TValue, TStackFrame> Process([JetBrains.Annotations.NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload);
    }
    internal interface IAsyncFramesProcessor<out TAsyncFrame, TValue, TStackFrame> : IAsyncFramesProcessor<TValue, TStackFrame> where TAsyncFrame : AsyncInfrastructureFrame<TValue, TStackFrame> where TValue : class
    {
        /// <summary>
        /// The covariant TAsyncFrame lets a processor return its concrete frame type while still
        /// being usable through the base interface.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        TAsyncFrame Process([JetBrains.Annotations.NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [JetBrains.Annotations.NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload);
    }
    internal interface ISupportInlining<TValue, TStackFrame> where TValue : class
    {
        /// <summary>
        /// Gives the rules whose child frames may be folded into this processor's frame, worked out
        /// from the context and payload.
        /// </summary>
        IEnumerable<INextRule<TValue, TStackFrame>> GetInlineRules([JetBrains.Annotations.NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, ProcessorPayload<TValue, TStackFrame> payload);
    }
}
namespace Mono.Debugging.Async.Parser.Processors.Plan.Rules
{
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;

    internal interface INextRule<TValue, TStackFrame> where TValue : class
    {
        /// <summary>
        /// Only rules with this flag set are candidates for inlining.
        /// </summary>
        bool InlineEligible { get; }

        [JetBrains.Annotations.NotNull]
        IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> Processors { get; }

        bool Matches([JetBrains.Annotations.NotNull] IAsyncFramesProcessor<TValue, TStackFrame> processor);

        /// <summary>
        /// Builds the payload handed to the child processor chosen by this rule.
        /// </summary>
        ProcessorPayload<TValue, TStackFrame> CreateChildPayload();

        [JetBrains.Annotations.NotNull]
        AsyncInfrastructureFrame<TValue, TStackFrame> ProcessChildResult([JetBrains.Annotations.NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> child);
    }
}
namespace Mono.Debugging.Autofac
{
    public interface IApplicable<in TParam>
    {
        bool IsApplicable(TParam param);
    }
    public interface IApplicable<in TParam1, in TParam2>
    {
        bool IsApplicable(TParam1 param, TParam2 param2);
    }
    public interface IApplicable<in TParam1, in TParam2, in TParam3>
    {
        bool IsApplicable(TParam1 param, TParam2 param2, TParam3 param3);
    }
    public interface IApplicable<in TParam1, in TParam2, in TParam3, in TParam4>
    {
        bool IsApplicable(TParam1 param, TParam2 param2, TParam3 param3, TParam4 param4);
    }
    public interface IInitializable
    {
        /// <summary>
        /// Called after construction, so components can do setup that needs their injected
        /// dependencies to be in place.
        /// </summary>
        void Initialize();
    }
    public interface IOrdered
    {
        /// <summary>
        /// Ordering key for pluggable components. The direction of sorting is fixed by the
        /// consumer, not by this interface.
        /// </summary>
        int Priority { get; }
    }
}
namespace Mono.Debugging.Autofac.AssembliesProviders
{
    public interface IInjectableAssembliesProvider
    {
        /// <summary>
        /// A set, so an assembly listed twice is scanned for injectable components only once.
        /// </summary>
        ISet<Assembly> GetAssemblies();
    }
}
namespace Mono.Debugging.Backend.CallStacks
{

    public interface ICallStack<out TFrame> : Mono.Debugging.Client.CallStacks.ICallStack
    {
        IReadOnlyList<IStackFrame<TFrame>> Frames { get; }

        /// <summary>
        /// Null when the stack has no frames.
        /// </summary>
        [JetBrains.Annotations.CanBeNull]
        IStackFrame<TFrame> TopFrame { get; }

        /// <summary>
        /// Unwrapped frame objects, in contrast to the wrapped Frames. The two lists are not shown
        /// to be the same length.
        /// </summary>
        IReadOnlyList<TFrame> RawFrames { get; }

        IReadOnlyList<IStackFrame<TFrame>> AsyncFrames { get; }

        /// <summary>
        /// Internal interface member, so it is visible only inside the defining assembly and is
        /// implemented there.
        /// </summary>
        internal TFrame PhysicalTopFrame { get; }
    }
    public interface IStackFrameExtensionProvider<in TFrame>
    {
        /// <summary>
        /// Checked per frame, so the providers can choose the first provider that accepts a given
        /// frame.
        /// </summary>
        bool IsApplicable([JetBrains.Annotations.NotNull] IStackFrame<TFrame> frame);

        IEnumerable<Mono.Debugging.Client.CallStacks.IStackFrameExtension> GetFrameExtensions([JetBrains.Annotations.NotNull] IStackFrame<TFrame> frame);
    }
    public interface IStackFrameExtensionsProviders<in TFrame>
    {
        [JetBrains.Annotations.CanBeNull]
        IStackFrameExtensionProvider<TFrame> GetExtensionsProvider(IStackFrame<TFrame> frame);
    }
    public interface IStackFrameInternal : Mono.Debugging.Client.CallStacks.IStackFrame, Mono.Debugging.Backend.Values.ValueReferences.IDebuggerHierarchyObject, Mono.Debugging.Backend.Values.ValueReferences.IPersistentTagOwner
    {
        Mono.Debugging.Backend.Values.IFramePhysicalAdapter PhysicalAdapter { get; }
    }
}
