using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Async;
using Mono.Debugging.Async.Graph;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.TasksView.Nodes;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.TasksView
{
  /// <summary>
  /// The tasks view of a paused process: the threads' call stacks and the runtime's tasks, linked by the async
  /// graph into what runs where and what waits for what.
  /// </summary>
  public abstract class TasksView<TValue> where TValue : class
  {
    private readonly TasksViewGraphBuilder myGraphBuilder;
    private readonly IAsyncGraphCreator<TValue> myAsyncGraphCreator;

    protected TasksView([NotNull] TasksViewGraphBuilder graphBuilder, [NotNull] IAsyncGraphCreator<TValue> asyncGraphCreator)
    {
      myGraphBuilder = graphBuilder;
      myAsyncGraphCreator = asyncGraphCreator;
    }

    /// <summary>Whether the runtime can find its tasks.</summary>
    public abstract bool IsSupported { get; }

    /// <summary>Every task of the process.</summary>
    [NotNull]
    protected abstract IReadOnlyCollection<TaskDecorator<TValue>> GetAllTasks([NotNull] IValueFetchOptions options, CancellationToken token);

    /// <summary>The view's nodes of the threads (by their call stacks) and of the process's tasks.</summary>
    [NotNull]
    public IReadOnlyCollection<TasksViewGraphNode> GetNodes([NotNull] IEnumerable<ICallStack> callStacks, [NotNull] IValueFetchOptions options,
      CancellationToken token)
    {
      var stacks = callStacks.Select(x => new CallStack(x)).ToList();
      var graph = myAsyncGraphCreator.Create(stacks, GetAllTasks(options, token), options, token);
      return myGraphBuilder.Build(graph, stacks, options);
    }
  }
}
