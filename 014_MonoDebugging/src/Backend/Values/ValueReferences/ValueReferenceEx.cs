using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>Reads a reference's value through the role it has.</summary>
  public static class ValueReferenceEx
  {
    public static bool IsNull([NotNull] this IValueReference reference, [NotNull] IValueFetchOptions options) =>
      reference.GetPrimaryRole(options) is INullValueRole;

    /// <summary>The role of the given kind, or an error when the value has another.</summary>
    [NotNull]
    public static TRole GetExactPrimaryRole<TValue, TRole>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TRole : class, IValueRole =>
      reference.GetPrimaryRole(options) as TRole ?? throw ValueErrors.ValueError($"The value '{reference.DefaultName}' is not {typeof(TRole).Name}");

    /// <summary>The value seen as an object; null when it is not one.</summary>
    [CanBeNull]
    public static IObjectValueRole AsObjectSafe([NotNull] this IValueReference reference, [NotNull] IValueFetchOptions options) =>
      reference.GetPrimaryRole(options) as IObjectValueRole;

    /// <summary>
    /// The value seen as an object (a struct value is boxed for it), through the typed role of its
    /// runtime type when it has one (a task, a state machine...); null when it is not an object.
    /// </summary>
    [CanBeNull]
    public static IObjectValueRole<TValue> AsObjectSafe<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.GetPrimaryRole(options) switch
      {
        IObjectValueRole<TValue> objectRole => TypedObjectValueRole.Decorate(objectRole, options),
        IMutableToObjectValueRole<TValue> mutable => TypedObjectValueRole.Decorate(mutable.ToObject(), options),
        _ => null
      };

    [NotNull]
    public static IObjectValueRole<TValue> AsObject<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsObjectSafe(options) ?? throw ValueErrors.ValueError($"The value '{reference.DefaultName}' is not an object");

    /// <summary>Like <see cref="AsObjectSafe{TValue}"/>, and null also when reading the value fails.</summary>
    [CanBeNull]
    public static IObjectValueRole<TValue> AsObjectNoThrow<TValue>([CanBeNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      NoThrow(() => reference?.AsObjectSafe(options));

    [CanBeNull]
    public static IPrimitiveValueRole AsPrimitiveSafe([NotNull] this IValueReference reference, [NotNull] IValueFetchOptions options) =>
      reference.GetPrimaryRole(options) as IPrimitiveValueRole;

    [NotNull]
    public static IPrimitiveValueRole AsPrimitive([NotNull] this IValueReference reference, [NotNull] IValueFetchOptions options) =>
      reference.AsPrimitiveSafe(options) ?? throw ValueErrors.ValueError($"The value '{reference.DefaultName}' is not a primitive");

    [CanBeNull]
    public static IStringValueRole AsStringSafe([NotNull] this IValueReference reference, [NotNull] IValueFetchOptions options) =>
      reference.GetPrimaryRole(options) as IStringValueRole;

    [NotNull]
    public static IArrayValueRole<TValue> AsArray<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options) =>
      reference.GetPrimaryRole(options) as IArrayValueRole<TValue> ?? throw ValueErrors.ValueError($"The value '{reference.DefaultName}' is not an array");

    [NotNull]
    public static IDelegateValueRole<TValue> AsDelegate<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options) =>
      reference.GetPrimaryRole(options) as IDelegateValueRole<TValue> ?? throw ValueErrors.ValueError($"The value '{reference.DefaultName}' is not a delegate");

    /// <summary>
    /// The value seen through the typed role of a runtime type it is an instance of (a task, a
    /// state machine...); null when it is not one or reading it fails.
    /// </summary>
    [CanBeNull]
    public static TTyped AsTypedObjectSafeNoThrow<TTyped, TValue>([CanBeNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TTyped : class, ITypedObjectValueRole<TValue, TTyped>
      where TValue : class =>
      NoThrow(() => reference?.AsObjectSafe(options) is { } objectRole ? TypedObjectValueRole.TryCreate<TTyped, TValue>(objectRole, options) : null);

    [CanBeNull]
    internal static T NoThrow<T>([NotNull] Func<T> read) where T : class
    {
      try
      {
        return read();
      }
      catch (Exception e) when (e is ValueException || e is EvaluatorException)
      {
        return null;
      }
    }
  }
}
