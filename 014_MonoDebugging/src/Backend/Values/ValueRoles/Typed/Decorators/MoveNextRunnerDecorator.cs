/*
 * Wraps the runtime's MoveNextRunner and follows its m_stateMachine field to the state machine it
 * drives, returned as an AsyncStateMachineDecorator.
 */
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>The runner that moves an async method's state machine on in the runtimes that have no state machine box.</summary>
  public sealed class MoveNextRunnerDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, MoveNextRunnerDecorator<TValue>>
    where TValue : class
  {
    private MoveNextRunnerDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public static bool IsInstance(IMetadataTypeLite type) =>
      type.Is("System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunner");

    public static MoveNextRunnerDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);

    /// <summary>
    /// Null comes back in two cases: the field gives no object role, or TryCreate declines the
    /// object. The second step runs only when the first succeeds, and it uses this decorator's
    /// options.
    /// </summary>
    [CanBeNull]
    public AsyncStateMachineDecorator<TValue> GetStateMachine() =>
      GetObjectField("m_stateMachine") is { } stateMachine ? TypedObjectValueRole.TryCreate<AsyncStateMachineDecorator<TValue>, TValue>(stateMachine, Options) : null;
  }
}
