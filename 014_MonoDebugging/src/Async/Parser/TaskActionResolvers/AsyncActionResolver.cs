/*
 * Finds the call-stack frame that a pending async action will run in. A task, continuation, box,
 * runner or delegate value is followed link by link through its typed decorator roles. The walk
 * ends at an async state machine or a single delegate's method, which becomes a frame matcher.
 * FindFrame then scans from a start index toward index 0 and returns the first frame that the
 * matcher accepts. A set of visited unique ids and a depth limit bound the walk through cyclic or
 * deep value graphs.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.FrameMatchers;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Utils;
using System.Collections.Generic;

namespace Mono.Debugging.Async.Parser.TaskActionResolvers {
    [DebuggerSessionComponent]
    public sealed class AsyncActionResolver<TValue, TStackFrame>
        where TValue : class {
        public AsyncActionResolver(
            [NotNull] DebuggerSession<TValue> session
        ) {
            this.session = session;
        }

        [CanBeNull]
        public IStackFrame<TStackFrame> FindFrame(
            [NotNull] IAsyncFramesClassifier classifier,
            [CanBeNull] IObjectValueRole<TValue> valueRole,
            [NotNull] IReadOnlyList<IStackFrame<TStackFrame>> callStack,
            int startFrom) {
            // Each lookup starts with a fresh visited set at depth 0, so nothing carries over
            // between calls.
            var matcher = this.TryResolve(valueRole, this.session.EvaluationOptions, new HashSet<long>(), 0);
            if (matcher == null) {
                return null;
            }

            for (int frameIndex = startFrom; frameIndex >= 0; frameIndex--)
                if (matcher.Matches(classifier, callStack[frameIndex])) {
                    return callStack[frameIndex];
                }

            return null;
        }

        [CanBeNull]
        public IStackFrame<TStackFrame> FindFrame(
            [NotNull] IAsyncFramesClassifier classifier,
            [NotNull] IStackFrame<TStackFrame> frame,
            [NotNull] IReadOnlyList<IStackFrame<TStackFrame>> callStack) {
            // When the frame has a this object, the search for what it resumes starts one frame
            // above, at Index - 1.
            var thisReference = frame.TryGetThisReference<TValue, TStackFrame>();
            if (thisReference != null) {
                var frameAbove = this.FindFrame(classifier,
                                                thisReference.AsObjectNoThrow(this.session.EvaluationOptions),
                                                callStack,
                                                frame.Index - 1);
                if (frameAbove != null) {
                    return frameAbove;
                }
            }

            // Without a match through this, only a frame the classifier flags as
            // IsOutputWaitEtwEventsLambda moves on to the frame above. Any other frame ends here
            // with null.
            if (!classifier.IsOutputWaitEtwEventsLambda(frame)) {
                return null;
            }

            var nextFrame = frame.Index - 1 >= 0 ? callStack[frame.Index - 1] : null;
            if (nextFrame == null) {
                return null;
            }

            // The recursion skips chains of such frames. For example, when frame 3 finds nothing,
            // frame 2 is searched the same way, and if that also finds nothing, frame 2 itself is
            // returned.
            return this.FindFrame(classifier, nextFrame, callStack) ?? nextFrame;
        }

        [CanBeNull]
        private IFrameMatcher<TStackFrame> TryResolve(
            [CanBeNull] IObjectValueRole<TValue> valueRole,
            [NotNull] IValueFetchOptions options,
            [NotNull] HashSet<long> visited,
            int depth) {
            // Returning null for a value already seen breaks reference cycles. The id is recorded
            // before the depth check, so a value cut off by depth still counts as visited.
            if (valueRole == null || !visited.Add(valueRole.UniqueId)) {
                return null;
            }

            if (depth >= MAX_SEARCH_DEPTH) {
                return null;
            }

            // Arms are tried in order, so a role that fits several patterns takes the first. Each
            // wrapper arm unwraps one link and recurses one level deeper, and only a state machine
            // yields a matcher directly. A task prefers its state object viewed as a delegate and
            // falls back to its action.
            return valueRole switch {
                IDelegateValueRole<TValue> delegateValueRole  => this.TryResolve(delegateValueRole, options, visited, depth + 1),
                AsyncStateMachineDecorator<TValue>            => new StateMachineMoveNextMatcher<TStackFrame>(),
                AsyncStateMachineBoxDecorator<TValue> boxRole => this.TryResolve(boxRole.GetStateMachine(), options, visited, depth + 1),
                MoveNextRunnerDecorator<TValue> runnerRole    => this.TryResolve(runnerRole.GetStateMachine(), options, visited, depth + 1),
                AwaitTaskContinuationDecorator<TValue> role   => this.TryResolve(role.GetAction(), options, visited, depth + 1),
                ContinueWithTaskContinuationDecorator<TValue> continuationRole =>
                    this.TryResolve(continuationRole.GetContinuationTask(), options, visited, depth + 1),
                ContinuationWrapperDecorator<TValue>     wrapperRole => this.TryResolve(wrapperRole.GetContinuationAction(), options, visited, depth + 1),
                TaskDecorator<TValue> taskRole               => this.TryResolve(taskRole.GetStateObjectAsDelegate() ?? taskRole.GetAction(), options, visited, depth + 1),
                _                                             => null,
            };
        }

        [CanBeNull]
        private IFrameMatcher<TStackFrame> TryResolve(
            [CanBeNull] IDelegateValueRole<TValue> delegateValueRole,
            [NotNull] IValueFetchOptions options,
            [NotNull] HashSet<long> visited,
            int depth) {
            if (delegateValueRole == null) {
                return null;
            }

            // Only a delegate with exactly one bound target is followed. A count of zero or
            // several gives no matcher.
            if (delegateValueRole.GetBoundedDelegatesCount(options) != 1)
                return null;

            var target = delegateValueRole.GetTarget(options);
            if (target == null) {
                return null;
            }

            // The target is resolved first, so a target that leads to any matcher outranks
            // matching by the delegate's own method.
            var matcher = this.TryResolve(target, options, visited, depth + 1);
            if (matcher != null) {
                return matcher;
            }

            var metadataMethod = delegateValueRole.GetMethodPropertyAsMetadata(options);
            if (metadataMethod != null)
                return new MethodFrameMatcher<TValue, TStackFrame>(metadataMethod);

            return null;
        }

        private DebuggerSession<TValue> session;

        /// <summary>
        /// Bounds the walk. Each delegate hop uses two levels: one to enter the delegate overload
        /// and one for its target.
        /// </summary>
        private const int MAX_SEARCH_DEPTH = 20;
    }
}
