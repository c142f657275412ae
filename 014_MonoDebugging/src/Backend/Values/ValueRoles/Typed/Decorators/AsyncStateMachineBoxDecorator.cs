using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>
  /// The box the runtime keeps an async method's state machine in (an <c>AsyncStateMachineBox</c>):
  /// it is the method's task, and it is what runs the state machine when an awaited task completes.
  /// </summary>
  public sealed class AsyncStateMachineBoxDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, AsyncStateMachineBoxDecorator<TValue>>
    where TValue : class
  {
    private AsyncStateMachineBoxDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public static bool IsInstance(IMetadataTypeLite type) =>
      type.GetBaseTypesAndInterfacesRecursivelyAndSelf().Any(x => x.Is("System.Runtime.CompilerServices.IAsyncStateMachineBox"));

    public static AsyncStateMachineBoxDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);

    [CanBeNull]
    public AsyncStateMachineDecorator<TValue> GetStateMachine() =>
      GetObjectField("StateMachine") is { } stateMachine ? TypedObjectValueRole.TryCreate<AsyncStateMachineDecorator<TValue>, TValue>(stateMachine, Options) : null;
  }
}
