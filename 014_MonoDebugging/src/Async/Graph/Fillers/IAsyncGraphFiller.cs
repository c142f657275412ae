/*
 * Declares one step of filling the async graph: AsyncGraphCreator hands each filler of the session
 * the same builder in turn, so a filler sees what the earlier fillers recorded.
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

namespace Mono.Debugging.Async.Graph.Fillers
{
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

    public interface IAsyncGraphFiller<TValue, TThread> where TValue : class
    {
        /// <summary>
        /// The creator checks the token only before each call, so within Fill any cancellation
        /// check is the filler's own.
        /// </summary>
        void Fill([JetBrains.Annotations.NotNull] AsyncGraphBuilder<TValue, TThread> asyncGraphBuilder, [JetBrains.Annotations.NotNull] IEnumerable<CallStack> callStacks, [JetBrains.Annotations.NotNull] IEnumerable<TaskDecorator<TValue>> tasks, [JetBrains.Annotations.NotNull] IValueFetchOptions options, CancellationToken cancellationToken);
    }
}
