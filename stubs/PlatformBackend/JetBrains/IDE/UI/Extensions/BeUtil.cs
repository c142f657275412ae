// Stand-in for the vendor platform's BeUtil: the values that a choice of the IDE's controls offers.
using System;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeUtil
  {
    /// <summary>The values of the enum, in their declared order.</summary>
    public static T[] GetEnumValues<T>() where T : struct, Enum => Enum.GetValues<T>();
  }
}
