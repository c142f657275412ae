// Stand-in for the vendor platform's helper that tells a value of a structure from its default.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public static class StructEx
  {
    public static bool IsDefault<T>(this T value) where T : struct => EqualityComparer<T>.Default.Equals(value, default);
  }
}
