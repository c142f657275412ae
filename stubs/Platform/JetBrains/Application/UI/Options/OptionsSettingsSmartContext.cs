// Stand-in for the vendor platform's OptionsSettingsSmartContext: the settings that an options
// page edits, in the application-wide context of the settings store: it reads entries, writes
// them, and keeps a property and an entry equal both ways.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options
{
  public class OptionsSettingsSmartContext : IContextBoundSettingsStore
  {
    private readonly IContextBoundSettingsStore myStore;

    public OptionsSettingsSmartContext(ISettingsStore settingsStore) { myStore = settingsStore.BindToContextTransient(ContextRange.ApplicationWide); }

    public TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry) => myStore.GetValue(entry);

    public void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value) => myStore.SetValue(entry, value);

    public SettingsSchema Schema => SettingsSchema.Instance;

    /// <summary>The store that the page's changes go to.</summary>
    public IContextBoundSettingsStore StoreOptionsTransactionContext => myStore;

    /// <summary>The settings as they were when the page opened (the stand-in writes each change through, so the same store).</summary>
    public IContextBoundSettingsStore StoreUnchangedSnapshotContext => myStore;

    /// <summary>The index and value of each stored value of the indexed entry (the second argument, a key's indices, stands for none).</summary>
    public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, object>> EnumIndexedValues(SettingsIndexedEntry entry, object keyIndices) =>
      myStore.EnumIndexedValues(entry);

    public void SetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, TValue value) =>
      myStore.SetIndexedValue(entry, index, value);

    public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TIndex, TValue>> EnumIndexedEntries<TKey, TIndex, TValue>(
      Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) => myStore.EnumIndexedValues(entry);

    public void RemoveIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) =>
      myStore.RemoveIndexedValue(entry, index);

    public System.Collections.Generic.IEnumerable<JetBrains.Util.Pair<TIndex, TValue>> EnumerateIndexedEntry<TKey, TIndex, TValue>(
      Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) =>
      System.Linq.Enumerable.Select(myStore.EnumIndexedValues(entry), pair => new JetBrains.Util.Pair<TIndex, TValue>(pair.Key, pair.Value));

    /// <summary>The indexed entry holds the values given and no others.</summary>
    public void SetIndexedValues<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, System.Collections.Generic.IEnumerable<JetBrains.Util.Pair<TIndex, TValue>> values)
    {
      var kept = System.Linq.Enumerable.ToList(values);
      foreach (var index in System.Linq.Enumerable.ToList(myStore.EnumIndexedValues(entry).Keys))
        if (!kept.Exists(pair => Equals(pair.First, index))) myStore.RemoveIndexedValue(entry, index);
      foreach (var pair in kept) myStore.SetIndexedValue(entry, pair.First, pair.Second);
    }

    /// <summary>Starts the data-flow property from the entry and writes each change of the property to it, while the lifetime lasts.</summary>
    public void SetBinding<TKey, TValue>(Lifetime lifetime, Expression<Func<TKey, TValue>> entry, DataFlow.IProperty<TValue> property)
    {
      property.Value = GetValue(entry);
      DataFlow.PropertyChangeEx.Advise_HasNew(property.Change, lifetime, args => SetValue(entry, args.New));
    }

    /// <summary>Starts the data-flow property from the schema's entry and writes each change of the property to it, while the lifetime lasts.</summary>
    public void SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, DataFlow.IProperty<T> property) => myStore.SetBinding(lifetime, entry, property);

    /// <summary>Starts the property from the entry and writes each change of the property to it, while the lifetime lasts.</summary>
    public void SetBinding<TKey, TValue>(Lifetime lifetime, Expression<Func<TKey, TValue>> entry, IViewableProperty<TValue> property)
    {
      property.Value = GetValue(entry);
      property.Change.Advise(lifetime, value => SetValue(entry, value));
    }

    /// <summary>The entry's value, as the store holds it.</summary>
    public object GetValue(SettingsScalarEntry entry) => myStore.GetValue(entry);

    /// <summary>Writes the value to the entry.</summary>
    public void SetValue(SettingsScalarEntry entry, object value)
    {
      var member = entry.Member;
      var valueType = member is System.Reflection.FieldInfo field ? field.FieldType : ((System.Reflection.PropertyInfo)member).PropertyType;
      var key = Expression.Parameter(member.DeclaringType!);
      var lambda = Expression.Lambda(typeof(Func<,>).MakeGenericType(member.DeclaringType, valueType), Expression.MakeMemberAccess(key, member), key);
      System.Linq.Enumerable.Single(typeof(IContextBoundSettingsStore).GetMethods(), m => m.Name == nameof(IContextBoundSettingsStore.SetValue))
        .MakeGenericMethod(member.DeclaringType, valueType).Invoke(myStore, new[] { lambda, value });
    }

    /// <summary>A property that follows the entry both ways while the lifetime lasts (the key's indices, none here, stand for the indexed keys above it).</summary>
    public DataFlow.IProperty<T> GetValueProperty<T>(Lifetime lifetime, SettingsScalarEntry entry, System.Collections.Generic.IDictionary<SettingsKey, object> keyIndices)
    {
      var property = new DataFlow.Property<T>(lifetime, entry.Member.Name);
      myStore.SetBinding(lifetime, entry, property);
      return property;
    }
  
    // As a settings store, the page's context reads and writes the store that it edits.
    SettingsSchema IContextBoundSettingsStore.Schema => myStore.Schema;
    ISettingsStore IContextBoundSettingsStore.SettingsStore => myStore.SettingsStore;
    object IContextBoundSettingsStore.GetValue(SettingsScalarEntry entry) => myStore.GetValue(entry);
    TValue IContextBoundSettingsStore.GetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) =>
      myStore.GetIndexedValue(entry, index);
    System.Collections.Generic.IDictionary<object, object> IContextBoundSettingsStore.EnumIndexedValues(SettingsIndexedEntry entry) =>
      myStore.EnumIndexedValues(entry);
    ISource<SettingsStoreChangeArgs> IContextBoundSettingsStore.Changed => myStore.Changed;
    void IContextBoundSettingsStore.SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, DataFlow.IProperty<T> property) =>
      myStore.SetBinding(lifetime, entry, property);
    System.Collections.Generic.IDictionary<TIndex, TValue> IContextBoundSettingsStore.EnumIndexedValues<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) =>
      myStore.EnumIndexedValues(entry);
    System.Collections.Generic.IEnumerable<JetBrains.Util.Pair<TIndex, TKey>> IContextBoundSettingsStore.EnumIndexedKeys<TIndex, TKey>(SettingsIndexedKey key) =>
      myStore.EnumIndexedKeys<TIndex, TKey>(key);
    void IContextBoundSettingsStore.CreateIndexedKey(SettingsIndexedKey key, System.Collections.Generic.IDictionary<SettingsKey, object> indices) => myStore.CreateIndexedKey(key, indices);
    void IContextBoundSettingsStore.DeleteIndexedKey(SettingsIndexedKey key, System.Collections.Generic.IDictionary<SettingsKey, object> indices) => myStore.DeleteIndexedKey(key, indices);
    void IContextBoundSettingsStore.SetKey<TKey>(SettingsIndexedKey key, TKey value, System.Collections.Generic.IDictionary<SettingsKey, object> indices) => myStore.SetKey(key, value, indices);
  }
}
