using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Mono.Debugging.Async.Graph.Fillers;
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Async.Graph
{
  /// <summary>
  /// Creates the async graph of a paused process: every filler of the session adds what it finds to one builder.
  /// A runtime's graph is of its values, threads and frames (its stack-frame filler reads frames of that type).
  /// </summary>
  [DebuggerSessionComponent]
  public sealed class AsyncGraphCreator<TValue, TThread, TFrame> : IAsyncGraphCreator<TValue> where TValue : class
  {
    private readonly IReadOnlyList<IAsyncGraphFiller<TValue, TThread>> myFillers;

    public AsyncGraphCreator(IEnumerable<IAsyncGraphFiller<TValue, TThread>> fillers)
    {
      myFillers = fillers.ToList();
    }

    public IReadOnlyCollection<IAsyncGraphNode> Create(IReadOnlyCollection<CallStack> callStacks, IReadOnlyCollection<TaskDecorator<TValue>> tasks,
      IValueFetchOptions options, CancellationToken cancellationToken)
    {
      var builder = new AsyncGraphBuilder<TValue, TThread>(tasks, options);
      foreach (var filler in myFillers)
      {
        cancellationToken.ThrowIfCancellationRequested();
        filler.Fill(builder, callStacks, tasks, options, cancellationToken);
      }

      return builder.Nodes;
    }
  }
}
