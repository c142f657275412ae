/*
 * Wraps an object role of the runtime's ContinuationWrapper type and reads the continuation out of
 * it. GetContinuationAction passes both field names, _continuation and m_continuation, to
 * GetObjectField, and gives null whenever the result is not a delegate role.
 */
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>The wrapper the runtime puts around an await's continuation action to keep its context.</summary>
  public sealed class ContinuationWrapperDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, ContinuationWrapperDecorator<TValue>>
    where TValue : class
  {
    private ContinuationWrapperDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    /// <summary>
    /// The name joins the nested type to its declaring type with '+', the form that metadata full
    /// names take for nested types.
    /// </summary>
    public static bool IsInstance(IMetadataTypeLite type) =>
      type.Is("System.Runtime.CompilerServices.AsyncMethodBuilderCore+ContinuationWrapper");

    public static ContinuationWrapperDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);

    /// <summary>The wrapped action.</summary>
    [CanBeNull]
    public IDelegateValueRole<TValue> GetContinuationAction() => GetObjectField("_continuation", "m_continuation") as IDelegateValueRole<TValue>;
  }
}
