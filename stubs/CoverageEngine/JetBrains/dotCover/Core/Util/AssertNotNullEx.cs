// Stand-in for the coverage core's argument check: the value itself, or ArgumentNullException
// naming the argument when it is null.
using System;

namespace JetBrains.dotCover.Core.Util
{
  public static class AssertNotNullEx
  {
    public static T AssertNotNull<T>(this T value, string name) where T : class =>
      value ?? throw new ArgumentNullException(name);
  }
}
