using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>Gives a value read from a reference the role that fits its runtime type.</summary>
  public interface IValueRoleFactory<TValue>
  {
    [NotNull] IValueRole GetPrimaryRole([NotNull] IValueReference<TValue> reference, [NotNull] IValueFetchOptions options);

    /// <summary>The object role of the value seen as an instance of the given type; boxing makes an object of a struct value first.</summary>
    [NotNull] IObjectValueRole<TValue> CreateObjectRole([NotNull] IValueReference<TValue> reference, [NotNull] IReifiedType<TValue> type,
      [NotNull] IValueFetchOptions creationOptions, bool boxing);

    /// <summary>False for a value the debuggee no longer holds (e.g. collected since it was read).</summary>
    bool IsValid(TValue value);
  }
}
