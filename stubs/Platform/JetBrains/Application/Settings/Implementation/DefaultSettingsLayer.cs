// Stand-in for the vendor platform's default settings layer: the values the HaveDefaultSettings
// components give, by entry and index (null for a scalar entry).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Settings.Implementation
{
  public sealed class DefaultSettingsLayer : ISettingsStorageMountPoint
  {
    public static readonly DefaultSettingsLayer Instance = new DefaultSettingsLayer();
    private static readonly object ourScalar = new object();
    private readonly ConcurrentDictionary<(SettingsEntry, object), object> myValues = new ConcurrentDictionary<(SettingsEntry, object), object>();

    public void SetValue(SettingsEntry entry, object index, object value) => myValues[(entry, index ?? ourScalar)] = value;

    public bool TryGetValue(SettingsEntry entry, object index, out object value) => myValues.TryGetValue((entry, index ?? ourScalar), out value);

    public IEnumerable<KeyValuePair<object, object>> GetIndexedValues(SettingsIndexedEntry entry) =>
      myValues.Where(pair => Equals(pair.Key.Item1, entry)).Select(pair => new KeyValuePair<object, object>(pair.Key.Item2, pair.Value)).ToList();
  }
}
