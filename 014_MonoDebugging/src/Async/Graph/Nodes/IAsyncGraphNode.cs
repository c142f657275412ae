/*
 * Declares the read side of the async graph: each node, task or thread, tells where it runs and
 * which nodes it waits for, and each execution links to the node run next inside it on the same
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Async.Graph.Nodes
{
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

    public interface IAsyncGraphNode
    {
        /// <summary>
        /// Null for a task that was never assigned to a thread.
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

        [CanBeNull]
        IAsyncGraphNode Next { get; }

        /// <summary>
        /// Counts frame indexes down from its own start frame to just above the start frame of
        /// Next: a start of 5 with Next starting at 2 yields frames 5, 4 and 3.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        IEnumerable<IStackFrame> GetFrames();
    }
    public interface ITaskNode<TValue> : IAsyncGraphNode where TValue : class
    {
        [JetBrains.Annotations.NotNull]
        TaskDecorator<TValue> Task { get; }

        [CanBeNull]
        AsyncStateMachineDecorator<TValue> StateMachine { get; }
    }
    public interface IThreadNode<out TThread> : IAsyncGraphNode
    {
        IThread<TThread> Thread { get; }
    }
}
