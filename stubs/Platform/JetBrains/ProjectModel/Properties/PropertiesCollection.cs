// Stand-in for the vendor platform's properties collection: evaluated properties by name (MSBuild
// property names are case-insensitive).
using System;
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public sealed class PropertiesCollection : IPropertiesCollection
  {
    private readonly Dictionary<string, string> myValues;

    public PropertiesCollection(IDictionary<string, string> values) { myValues = new Dictionary<string, string>(values, StringComparer.OrdinalIgnoreCase); }

    public string GetReadOnlyValueSafe(string name, string defaultValue = null) =>
      myValues.TryGetValue(name, out var value) && !string.IsNullOrEmpty(value) ? value : defaultValue;
  }
}
