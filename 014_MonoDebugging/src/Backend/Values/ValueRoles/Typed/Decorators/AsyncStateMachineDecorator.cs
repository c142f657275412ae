using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>
  /// The state machine the C# compiler makes of an async method: its state (<c>&lt;&gt;1__state</c>)
  /// and the builder (<c>&lt;&gt;t__builder</c>) that holds the method's task.
  /// </summary>
  public class AsyncStateMachineDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, AsyncStateMachineDecorator<TValue>>, IAsyncStateMachineRole
    where TValue : class
  {
    private const string StateFieldName = "<>1__state";
    private const string BuilderFieldName = "<>t__builder";

    /// <summary>The state the compiler gives a state machine that has run to its end.</summary>
    private const int FinishedState = -2;

    protected AsyncStateMachineDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public static bool IsInstance(IMetadataTypeLite type) =>
      type.GetInterfaces().Any(x => x.Is("System.Runtime.CompilerServices.IAsyncStateMachine"));

    public static AsyncStateMachineDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) =>
      AsyncIteratorStateMachineDecorator<TValue>.IsIteratorStateMachine(role.Type)
        ? new AsyncIteratorStateMachineDecorator<TValue>(role, options)
        : new AsyncStateMachineDecorator<TValue>(role, options);

    public long Id => UniqueId;

    public int GetState() => GetPrimitiveField<int>(StateFieldName);

    public bool IsFinished() => GetState() == FinishedState;

    /// <summary>The state machine's MoveNext, the method the async method's body runs in; null when its type has none.</summary>
    [CanBeNull]
    public IMetadataMethodLite GetMoveNextMethod() => Type.GetMethods().FirstOrDefault(x => x.Name == "MoveNext");

    /// <summary>The method builder; null when the state machine has none (a hand-written one).</summary>
    [CanBeNull]
    public AsyncMethodBuilderDecorator<TValue> GetBuilder() =>
      GetObjectField(BuilderFieldName) is { } builder ? new AsyncMethodBuilderDecorator<TValue>(builder, Options) : null;
  }
}
