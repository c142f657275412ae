/*
 * Holds the observable state of one running operation: its identity, merged environment, status
 * flags, start and end times, a log signal and the final result. The runner creates it, marks it
 * started, then completes, fails or cancels it. Log entries may come from the operation itself and
 * are marshalled onto the given scheduler. Warnings raise a HasWarnings flag that survives
 * completion and is copied up to the parent.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Rd.Base;

namespace Rider.Sqlproj.Worker.Operations.Running;
internal class OperationState<TResult> : IMutableOperationState
    where TResult : class
{
    private readonly IScheduler _scheduler;
    private readonly IMutableOperationState _parent;
    private readonly Signal<Output> _log;
    public OperationState(string name, IOperation<TResult> operation, OperationEnvironment environment, IScheduler scheduler, IMutableOperationState parent)
    {
        _scheduler = scheduler;
        _parent = parent;
        _log = new();
        Id = Guid.NewGuid();
        Name = name;
        // A child combines its own environment with the parent's through Merge. It uses only its
        // own when there is no parent or the parent has none.
        Environment = _parent?.Environment?.Merge(environment) ?? environment;
        StartTime = new ViewableProperty<DateTime>();
        EndTime = new ViewableProperty<DateTime>();
        Status = new ViewableProperty<OperationStatus>(OperationStatus.NotStarted);
        Parent = _parent;
        Operation = operation;
    }
    public Guid Id { get; }
    public string Name { get; }
    public OperationEnvironment Environment { get; }
    IReadonlyProperty<OperationStatus> IOperationState.Status => Status;
    IReadonlyProperty<DateTime> IOperationState.StartTime => StartTime;
    IReadonlyProperty<DateTime> IOperationState.EndTime => EndTime;
    public IViewableProperty<DateTime> StartTime { get; }
    public IViewableProperty<DateTime> EndTime { get; }
    public IViewableProperty<OperationStatus> Status { get; }
    public IOperationState Parent { get; }
    public IOperation<TResult> Operation { get; }
    public TResult Result { get; private set; }
    public ISource<Output> Log => _log;

    public bool Is<T>() => Operation is T;
    /// <summary>
    /// Returns null instead of throwing when the operation is of type T but has no result yet,
    /// because Result is set only in MarkCompleted.
    /// </summary>
    public TK GetResult<T, TK>()
        where T : IOperation<TK>
        where TK : class
    {
        if (Is<T>())
        {
            return Result as TK;
        }
        throw new InvalidOperationException($"Operation {Name} is not of type {typeof(T)}");
    }

    internal void AddLogEntry(string message, OutputKind kind)
    {
        _scheduler.InvokeOrQueue(
            () =>
            {
                if (kind == OutputKind.Warning)
                {
                    // Status is a flag set, so a warning is ORed in: InProgress becomes InProgress
                    // | HasWarnings.
                    Status.SetValue(Status.Value | OperationStatus.HasWarnings);
                }
                _log.Fire(new(message, kind));
            }
        );
    }

    internal void MarkStarted()
    {
        Status.SetValue(OperationStatus.InProgress);
        StartTime.SetValue(DateTime.UtcNow);
    }

    internal void MarkCompleted(TResult result)
    {
        Result = result;
        EndTime.SetValue(DateTime.UtcNow);
        // Example: a state at InProgress | HasWarnings completes as Succeeded | HasWarnings, and
        // one at plain InProgress completes as plain Succeeded.
        var status = Status.Value.HasFlag(OperationStatus.HasWarnings) ? OperationStatus.Succeeded | OperationStatus.HasWarnings : OperationStatus.Succeeded;
        Status.SetValue(status);
        if (_parent != null && status.HasFlag(OperationStatus.HasWarnings))
        {
            _parent.Status.SetValue(_parent.Status.Value | OperationStatus.HasWarnings);
        }
    }
    internal void MarkFailed()
    {
        Status.SetValue(OperationStatus.Failed);
        EndTime.SetValue(DateTime.UtcNow);
    }
    internal void MarkCancelled()
    {
        Status.SetValue(OperationStatus.Cancelled);
        EndTime.SetValue(DateTime.UtcNow);
    }
}
