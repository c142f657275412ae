// Stand-in for the vendor platform's helpers of enums: the flag test, the values, a value by its name.
using System;

namespace JetBrains.Util
{
  public static class EnumEx
  {
    /// <summary>Whether all bits of the flag are set in the value.</summary>
    public static bool Has<T>(this T value, T flag) where T : struct, Enum => value.HasFlag(flag);

    /// <summary>The values of the enum, in their declaration's order.</summary>
    public static T[] GetValues<T>() where T : struct, Enum => Enum.GetValues<T>();

    /// <summary>The enum's value of that name (any case); the enum's default when it names none.</summary>
    public static T ToEnumSafe<T>(this string name) where T : struct, Enum => Enum.TryParse<T>(name, true, out var value) ? value : default;
  }
}
