using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task
{
  /// <summary>A <c>System.Threading.Tasks.Task</c>: its id, state, delegate, state object, continuation and parent.</summary>
  public class TaskDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, TaskDecorator<TValue>>
    where TValue : class
  {
    // The bits of m_stateFlags that tell a task has ended: ran to completion, faulted or canceled.
    private const int TaskStateRanToCompletion = 0x1000000;
    private const int TaskStateFaulted = 0x200000;
    private const int TaskStateCanceled = 0x400000;

    protected TaskDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public static bool IsInstance(IMetadataTypeLite type) => MetadataTypeLiteEx.IsInstanceOfType(type, "System.Threading.Tasks.Task");

    public static TaskDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);

    /// <summary>The task's id; 0 while no one has asked the task for it.</summary>
    public int GetId() => GetPrimitiveField<int>("m_taskId");

    public bool NotCompleted() => !IsCompleted();

    public bool IsCompleted() =>
      (GetPrimitiveField<int>("m_stateFlags") & (TaskStateRanToCompletion | TaskStateFaulted | TaskStateCanceled)) != 0;

    /// <summary>The delegate the task runs; null for a promise task.</summary>
    [CanBeNull]
    public IDelegateValueRole<TValue> GetAction() => GetObjectField("m_action") as IDelegateValueRole<TValue>;

    /// <summary>The task's state object when it is a delegate (as the state of a task run through a wrapper); null otherwise.</summary>
    [CanBeNull]
    public IDelegateValueRole<TValue> GetStateObjectAsDelegate() => GetObjectField("m_stateObject") as IDelegateValueRole<TValue>;

    /// <summary>What runs when the task completes: a delegate, a task, a continuation or a state machine box; null when nothing waits.</summary>
    [CanBeNull]
    public IObjectValueRole<TValue> GetContinuationObject() => GetObjectField("m_continuationObject");

    /// <summary>The task this one was started as a child of; null for a task without a parent.</summary>
    [CanBeNull]
    public TaskDecorator<TValue> GetParent()
    {
      var contingentProperties = GetObjectField("m_contingentProperties");
      var parent = contingentProperties?.GetInstanceFieldReference("m_parent", true);
      return parent == null || parent.IsNull(Options) ? null : parent.AsObjectSafe(Options) as TaskDecorator<TValue>;
    }
  }
}
