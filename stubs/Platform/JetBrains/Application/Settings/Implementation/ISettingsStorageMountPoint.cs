// Stand-in for the vendor platform's ISettingsStorageMountPoint: a layer of settings storage, such
// as the default settings of a part: its entries by their path in the storage (as a settings file
// names them), the values of its settings entries (by index, null for a scalar entry), and the
// indexed keys that stand in it, each by its indices.
using System.Collections.Generic;

namespace JetBrains.Application.Settings.Implementation
{
  public interface ISettingsStorageMountPoint
  {
    string Name { get; }

    /// <summary>When the layer takes part in reading the settings.</summary>
    IIsAvailable IsAvailable { get; }

    MountPointMetadata Metadata { get; }

    /// <summary>Erases the values of the layer.</summary>
    void EraseValues();

    IReadOnlyDictionary<string, string> Entries { get; }
    void SetEntry(string path, string value);

    void SetValue(SettingsEntry entry, object index, object value);
    bool TryGetValue(SettingsEntry entry, object index, out object value);
    IEnumerable<KeyValuePair<object, object>> GetIndexedValues(SettingsIndexedEntry entry);

    bool IsIndexedKeyDefined(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices);
    void CreateIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices);

    /// <summary>The key's object (of its key class) at the indices, null where the key does not stand there.</summary>
    object GetIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices);

    void SetIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices, object value);

    /// <summary>The key's objects, each with its indices.</summary>
    IEnumerable<(IReadOnlyDictionary<SettingsKey, object> Indices, object Value)> EnumIndexedKeys(SettingsIndexedKey key);
  }
}
