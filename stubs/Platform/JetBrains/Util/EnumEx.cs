// Stand-in for the vendor platform's flag test on enums.
using System;

namespace JetBrains.Util
{
  public static class EnumEx
  {
    /// <summary>Whether all bits of the flag are set in the value.</summary>
    public static bool Has<T>(this T value, T flag) where T : struct, Enum => value.HasFlag(flag);
  }
}
