// Stand-in for the vendor platform's ordering of parts by their attribute: by the attribute's priority (highest first), when it has one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JetBrains.Util
{
  public static class AttributeSortEx
  {
    public static IEnumerable<T> Sort<T, TAttribute>(this IEnumerable<T> items) where TAttribute : Attribute =>
      items.OrderByDescending(item => Priority(item.GetType().GetCustomAttribute<TAttribute>()));

    private static double Priority(Attribute attribute) =>
      attribute?.GetType().GetProperty("Priority")?.GetValue(attribute) is { } value ? Convert.ToDouble(value) : 0;
  }
}
