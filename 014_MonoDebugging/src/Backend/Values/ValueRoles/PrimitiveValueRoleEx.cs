using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  public static class PrimitiveValueRoleEx
  {
    /// <summary>The primitive converted to the given type, e.g. a byte read as an int.</summary>
    public static T GetPrimitive<T>([NotNull] this IPrimitiveValueRole role) =>
      role.GetPrimitive() is T value ? value : (T)Convert.ChangeType(role.GetPrimitive(), typeof(T));

    /// <summary>The primitive when it is of the given type; null otherwise.</summary>
    public static T? GetPrimitiveSafe<T>([NotNull] this IPrimitiveValueRole role) where T : struct =>
      role.GetPrimitive() is T value ? value : null;
  }
}
