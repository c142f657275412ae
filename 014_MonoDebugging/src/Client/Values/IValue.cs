using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.Values
{
  /// <summary>A named value of the debuggee as the IDE shows it.</summary>
  public interface IValue : IValueEntity
  {
    [NotNull] IValueRole GetPrimaryRole([NotNull] IValueFetchOptions options);

    /// <summary>Like GetPrimaryRole, but null when reading the value fails.</summary>
    [CanBeNull] IValueRole GetPrimaryRoleNoThrow([NotNull] IValueFetchOptions options);
  }
}
