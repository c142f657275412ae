/*
 * Wraps an object of the runtime's ContinueWithTaskContinuation type, recognised by its full name
 * in IsInstance, and exposes the task held in its m_task field.
 */
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task
{
  /// <summary>The continuation <c>ContinueWith</c> leaves on a task: the task that runs the continuation.</summary>
  public sealed class ContinueWithTaskContinuationDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, ContinueWithTaskContinuationDecorator<TValue>>
    where TValue : class
  {
    private ContinueWithTaskContinuationDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public static bool IsInstance(IMetadataTypeLite type) => type.Is("System.Threading.Tasks.ContinueWithTaskContinuation");

    public static ContinueWithTaskContinuationDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);

    /// <summary>
    /// The result is a plain cast. It is null when m_task yields nothing or a role that is not
    /// already a TaskDecorator; no decorator is built here.
    /// </summary>
    [CanBeNull]
    public TaskDecorator<TValue> GetContinuationTask() => GetObjectField("m_task") as TaskDecorator<TValue>;
  }
}
