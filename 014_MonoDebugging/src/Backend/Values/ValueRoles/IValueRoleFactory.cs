using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>Gives a value read from a reference the role that fits its runtime type.</summary>
  public interface IValueRoleFactory<TValue>
  {
    [NotNull] IValueRole GetPrimaryRole([NotNull] IValueReference<TValue> reference, [NotNull] IValueFetchOptions options);

    /// <summary>False for a value the debuggee no longer holds (e.g. collected since it was read).</summary>
    bool IsValid(TValue value);
  }
}
