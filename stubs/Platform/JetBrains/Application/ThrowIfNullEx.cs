// Stand-in for the vendor platform's check that a value asked for is there: a null value throws.
using System;

namespace JetBrains.Application
{
  public static class ThrowIfNullEx
  {
    public static T ThrowIfNull<T>(this T value, string name) where T : class =>
      value ?? throw new ArgumentNullException(name);
  }
}
