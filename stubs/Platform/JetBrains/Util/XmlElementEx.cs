// Stand-in for the vendor platform's XML helpers: typed attribute values.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace JetBrains.Util
{
  public static class XmlElementEx
  {
    /// <summary>The attribute's value as T; null where it is missing or not a T.</summary>
    public static T? GetAttribute<T>(this XmlElement element, string name) where T : struct
    {
      if (!element.HasAttribute(name)) return null;
      try
      {
        return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, element.GetAttribute(name));
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
