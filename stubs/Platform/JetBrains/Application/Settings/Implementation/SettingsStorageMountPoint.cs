// Stand-in for the vendor platform's settings storage layers: one kept in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Settings.Implementation
{
  public sealed class SettingsStorageMountPoint : ISettingsStorageMountPoint
  {
    private static readonly object ourScalar = new object();
    private readonly Dictionary<string, string> myEntries = new Dictionary<string, string>();
    private readonly ConcurrentDictionary<(SettingsEntry, object), object> myValues;
    // Shells that start side by side fill the one default layer at once.
    private readonly ConcurrentDictionary<(SettingsIndexedKey, string), (IReadOnlyDictionary<SettingsKey, object> Indices, object Value)> myIndexed =
      new ConcurrentDictionary<(SettingsIndexedKey, string), (IReadOnlyDictionary<SettingsKey, object>, object)>();

    public SettingsStorageMountPoint(string name)
    {
      Name = name;
      myValues = new ConcurrentDictionary<(SettingsEntry, object), object>();
      IsAvailable = Implementation.IsAvailable.Always;
    }

    /// <summary>A layer over a storage (its values are the storage's, shared by the layers over it).</summary>
    public SettingsStorageMountPoint(JetBrains.Application.Settings.Storage.ISettingsStorage storage, MountPath path, MountPointFlags flags,
      double priority, IIsAvailable isAvailable, string name)
    {
      // The mount path is ignored here: each layer over a storage shares all of the storage's
      // values. In the platform, the path places the layer's values under that path within the
      // storage.
      Name = name;
      myValues = storage.Values;
      Flags = flags;
      Priority = priority;
      IsAvailable = isAvailable;
    }

    public string Name { get; }
    public MountPointFlags Flags { get; }
    public double Priority { get; }
    public IIsAvailable IsAvailable { get; }
    public MountPointMetadata Metadata { get; } = new MountPointMetadata();

    public void EraseValues() => myValues.Clear();

    /// <summary>Where a layer is mounted in the storage.</summary>
    public sealed class MountPath
    {
      public static readonly MountPath Default = new MountPath();
    }

    public IReadOnlyDictionary<string, string> Entries => myEntries;

    public void SetEntry(string path, string value) => myEntries[path] = value;

    public void SetValue(SettingsEntry entry, object index, object value) => myValues[(entry, index ?? ourScalar)] = value;

    public bool TryGetValue(SettingsEntry entry, object index, out object value) => myValues.TryGetValue((entry, index ?? ourScalar), out value);

    public IEnumerable<KeyValuePair<object, object>> GetIndexedValues(SettingsIndexedEntry entry) =>
      myValues.Where(pair => Equals(pair.Key.Item1, entry)).Select(pair => new KeyValuePair<object, object>(pair.Key.Item2, pair.Value)).ToList();

    private static string Of(IDictionary<SettingsKey, object> indices) =>
      string.Join(";", indices.OrderBy(pair => pair.Key.KeyClass.FullName, StringComparer.Ordinal).Select(pair => pair.Key.KeyClass.FullName + "=" + pair.Value));

    public bool IsIndexedKeyDefined(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) => myIndexed.ContainsKey((key, Of(indices)));

    public void CreateIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices)
    {
      if (!IsIndexedKeyDefined(key, indices)) SetIndexedKey(key, indices, Activator.CreateInstance(key.KeyClass));
    }

    public object GetIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) =>
      myIndexed.TryGetValue((key, Of(indices)), out var found) ? found.Value : null;

    public void SetIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices, object value) =>
      myIndexed[(key, Of(indices))] = (new Dictionary<SettingsKey, object>(indices), value);

    public IEnumerable<(IReadOnlyDictionary<SettingsKey, object> Indices, object Value)> EnumIndexedKeys(SettingsIndexedKey key) =>
      myIndexed.Where(pair => pair.Key.Item1.Equals(key)).Select(pair => pair.Value).ToList();
  }
}
