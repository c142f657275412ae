// Stand-in for the vendor platform's BeUtil: the values that a choice of the IDE's controls offers.
using System;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeUtil
  {
    /// <summary>The values of the enum, in their declared order.</summary>
    public static T[] GetEnumValues<T>() where T : struct, Enum => Enum.GetValues<T>();

    /// <summary>The description of the enum value: the text of the resource its description names, else the description itself, else its name.</summary>
    public static string Description<T>(this T value) where T : struct, Enum
    {
      var attribute = typeof(T).GetField(value.ToString())?.GetCustomAttributes(typeof(JetBrains.Util.LocalizedDescriptionAttribute), false)
        is [JetBrains.Util.LocalizedDescriptionAttribute description, ..] ? description : null;
      if (attribute == null) return value.ToString();
      var resource = attribute.DescriptionResourceType?.GetProperty(attribute.DescriptionResourceName ?? "")?.GetValue(null) as string;
      return resource ?? attribute.Description;
    }
  }
}
