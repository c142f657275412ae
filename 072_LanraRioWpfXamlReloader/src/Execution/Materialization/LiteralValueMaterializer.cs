/*
 * Converts a literal attribute string into a value for a dependency property. String and object
 * properties get the text unchanged. Other types use a converter from the owner's property
 * descriptor, falling back to one for the property type, and parse with the invariant culture.
 */
using System.ComponentModel;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Materialization;

internal static class LiteralValueMaterializer {
  public static object? Materialize(string value, DependencyProperty dp) {
    if (dp.PropertyType == typeof(string) || dp.PropertyType == typeof(object))
      return value; // as is

    var converter = GetConverter(dp);
    return converter.ConvertFromInvariantString(value);
  }

  private static TypeConverter GetConverter(DependencyProperty dp) {
    // 1. Check System.ComponentModel attribute (handles [TypeConverter])
    if (TypeDescriptor.GetProperties(dp.OwnerType)[dp.Name] is { Converter: { } converter })
      return converter;

    // 2. Default fallback
    return TypeDescriptor.GetConverter(dp.PropertyType);
  }
}
