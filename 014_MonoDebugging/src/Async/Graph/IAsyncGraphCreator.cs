/*
 * Declares how the call stacks and tasks of a paused process become the async graph:
 * AsyncGraphCreator seeds one builder with the tasks, then runs each filler on it.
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

namespace Mono.Debugging.Async.Graph
{
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

    public interface IAsyncGraphCreator<TValue> where TValue : class
    {
        /// <summary>
        /// Returns every node the builder created, in creation order; a cancelled token ends the
        /// call with OperationCanceledException.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        IReadOnlyCollection<IAsyncGraphNode> Create([JetBrains.Annotations.NotNull] IReadOnlyCollection<CallStack> callStacks, [JetBrains.Annotations.NotNull] IReadOnlyCollection<TaskDecorator<TValue>> tasks, [JetBrains.Annotations.NotNull] IValueFetchOptions options, CancellationToken cancellationToken);
    }
}
