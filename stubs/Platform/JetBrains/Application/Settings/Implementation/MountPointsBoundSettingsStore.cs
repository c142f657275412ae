// Stand-in for the vendor platform's settings store bound to given layers (mount points): an entry
// reads from the first layer that holds a value for it, else from its default; writes go to the
// first layer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Settings.Implementation
{
  public sealed class MountPointsBoundSettingsStore : IContextBoundSettingsStore
  {
    private readonly IReadOnlyList<ISettingsStorageMountPoint> myMountPoints;
    private readonly Signal<SettingsStoreChangeArgs> myChanged = new Signal<SettingsStoreChangeArgs>();

    public MountPointsBoundSettingsStore(ISettingsStore store, ImmutableContextBoundMountPoints mountPoints)
    {
      SettingsStore = store;
      myMountPoints = mountPoints.MountPoints;
    }

    public SettingsSchema Schema => SettingsSchema.Instance;
    public ISettingsStore SettingsStore { get; }
    public ISource<SettingsStoreChangeArgs> Changed => myChanged;

    private ISettingsStorageMountPoint Writable => myMountPoints[0];

    private bool TryRead(SettingsEntry entry, object index, out object value)
    {
      foreach (var mountPoint in myMountPoints)
        if (mountPoint.TryGetValue(entry, index, out value)) return true;
      value = null;
      return false;
    }

    private void Write(SettingsEntry entry, object index, object value)
    {
      Writable.SetValue(entry, index, value);
      myChanged.Fire(new SettingsStoreChangeArgs(new[] { entry }));
    }

    public object GetValue(SettingsScalarEntry entry)
    {
      if (TryRead(entry, null, out var value)) return value;
      var type = entry.Member is System.Reflection.FieldInfo field ? field.FieldType : ((System.Reflection.PropertyInfo)entry.Member).PropertyType;
      return entry.DefaultValue == null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : Convert.ChangeType(entry.DefaultValue, type);
    }

    public TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry) => (TValue)GetValue(Schema.GetScalarEntry(entry));

    public void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value) => Write(Schema.GetScalarEntry(entry), null, value);

    public TValue GetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) =>
      TryRead(Schema.GetIndexedEntry(entry), index, out var value) && value is TValue typed ? typed : default;

    public IDictionary<object, object> EnumIndexedValues(SettingsIndexedEntry entry)
    {
      var values = new Dictionary<object, object>();
      foreach (var mountPoint in myMountPoints.Reverse())
      foreach (var pair in mountPoint.GetIndexedValues(entry))
        values[pair.Key] = pair.Value;
      return values;
    }

    public IDictionary<TIndex, TValue> EnumIndexedValues<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) =>
      EnumIndexedValues(Schema.GetIndexedEntry(entry)).ToDictionary(pair => (TIndex)pair.Key, pair => (TValue)pair.Value);

    public void SetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, TValue value) =>
      Write(Schema.GetIndexedEntry(entry), index, value);

    public void RemoveIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) =>
      Write(Schema.GetIndexedEntry(entry), index, null);

    /// <summary>
    /// Here only the property's changes reach the store: a later write to the entry by other means
    /// leaves the property as it was. The platform's binding keeps the two equal both ways while
    /// the lifetime lasts.
    /// </summary>
    public void SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, IProperty<T> property)
    {
      property.Value = (T)GetValue(entry);
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) Write(entry, null, args.New);
      });
    }

    public IEnumerable<Pair<TIndex, TKey>> EnumIndexedKeys<TIndex, TKey>(SettingsIndexedKey key) =>
      myMountPoints.SelectMany(mountPoint => mountPoint.EnumIndexedKeys(key))
        .Select(found => Pair.Of((TIndex)found.Indices[key], (TKey)found.Value)).ToList();

    /// <summary>
    /// Creating, deleting and setting an indexed key change the first layer without firing Changed.
    /// In this stub, only Write fires Changed, while the platform store reports every change of its
    /// entries.
    /// </summary>
    public void CreateIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) => Writable.CreateIndexedKey(key, indices);

    public void DeleteIndexedKey(SettingsIndexedKey key, IDictionary<SettingsKey, object> indices) => Writable.SetIndexedKey(key, indices, null);

    public void SetKey<TKey>(SettingsIndexedKey key, TKey value, IDictionary<SettingsKey, object> indices) => Writable.SetIndexedKey(key, indices, value);
  }
}
