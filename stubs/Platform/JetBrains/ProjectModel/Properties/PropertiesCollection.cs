// Stand-in for the vendor platform's properties collection: evaluated properties by name (MSBuild
// property names are case-insensitive).
using System;
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public sealed class PropertiesCollection : IPropertiesCollection
  {
    private readonly Dictionary<string, string> myValues;

    public PropertiesCollection(IEnumerable<KeyValuePair<string, string>> values)
    {
      myValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (var (key, value) in values) myValues[key] = value;
    }

    public string GetReadOnlyValueSafe(string name, string defaultValue = null) =>
      myValues.TryGetValue(name, out var value) && !string.IsNullOrEmpty(value) ? value : defaultValue;

    public int Count => myValues.Count;
    public string this[string key] => myValues[key];
    public IEnumerable<string> Keys => myValues.Keys;
    public IEnumerable<string> Values => myValues.Values;
    public bool ContainsKey(string key) => myValues.ContainsKey(key);
    public bool TryGetValue(string key, out string value) => myValues.TryGetValue(key, out value);
    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => myValues.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
