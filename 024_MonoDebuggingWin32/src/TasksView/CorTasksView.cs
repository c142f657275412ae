/*
 * Supplies the tasks view with the Task objects in the debuggee by querying the heap view for
 * instances of System.Threading.Tasks.Task and its descendants. Support follows the heap view's
 * support, and the injected graph builder and graph creator are passed to the base class.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Graph;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.HeapView;
using Mono.Debugging.Client.TasksView;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;
using Mono.Debugging.Win32.Values;
using Mono.Debugging.Win32.Values.HeapView;
using Mono.Debugging.Win32.Values.TasksView;
using JetBrains.Debugger.CorApi.Cache;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Mono.Debugging.Win32.TasksView
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorTasksView : TasksView<ICorValue>
  {
    private readonly IHeapView myHeapView;

    public CorTasksView(
      [NotNull] IHeapView heapView,
      [NotNull] TasksViewGraphBuilder tasksViewGraphBuilder,
      [NotNull] AsyncGraphCreator<ICorValue, ICorThread, ICorFrame> asyncGraphCreator) : base(tasksViewGraphBuilder, asyncGraphCreator)
    {
      myHeapView = heapView;
    }

    public override bool IsSupported => myHeapView.IsSupported;

    /// <summary>
    /// Each heap reference is converted to a Cor reference and wrapped as a task decorator with the
    /// given fetch options. The token goes only to the heap query, and ToArray runs the whole
    /// pipeline before returning.
    /// </summary>
    protected override IReadOnlyCollection<TaskDecorator<ICorValue>> GetAllTasks(
      IValueFetchOptions options,
      CancellationToken token) =>
      myHeapView
        .GetReferencesForInstancesAndDescendantsOf("System.Threading.Tasks.Task", null, token)
        .ToCorRefs()
        .Select(reference => reference.AsTask(options)).ToArray();
  }
}
