using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>The continuation an await leaves on a task when it has to resume in a context or a scheduler.</summary>
  public sealed class AwaitTaskContinuationDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, AwaitTaskContinuationDecorator<TValue>>
    where TValue : class
  {
    private AwaitTaskContinuationDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public static bool IsInstance(IMetadataTypeLite type) =>
      type.GetBaseTypesAndInterfacesRecursivelyAndSelf().Any(x => x.Is("System.Threading.Tasks.AwaitTaskContinuation"));

    public static AwaitTaskContinuationDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);

    /// <summary>The action the continuation runs.</summary>
    [CanBeNull]
    public IDelegateValueRole<TValue> GetAction() => GetObjectField("m_action") as IDelegateValueRole<TValue>;
  }
}
