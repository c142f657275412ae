// Stand-in for the vendor platform's IContextBoundSettingsStore: reads and writes settings entries,
// named by a lambda over their key class, such as (VcxFilterSettings s) => s.UseFilters, and binds
// data-flow properties to entries.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings
{
  public interface IContextBoundSettingsStore
  {
    SettingsSchema Schema { get; }
    /// <summary>The store that this one is bound from.</summary>
    ISettingsStore SettingsStore { get; }
    TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry);
    void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value);
    object GetValue(SettingsScalarEntry entry);
    TValue GetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index);

    /// <summary>The indexes of the entry that have a value, with their values.</summary>
    System.Collections.Generic.IDictionary<object, object> EnumIndexedValues(SettingsIndexedEntry entry);

    /// <summary>Fires with the entries of each change of the store.</summary>
    JetBrains.Collections.Viewable.ISource<SettingsStoreChangeArgs> Changed { get; }

    /// <summary>Keeps the property and the entry equal while the lifetime lasts; the property starts from the entry.</summary>
    void SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, IProperty<T> property);

    /// <summary>The values of an indexed entry, by index.</summary>
    IDictionary<TIndex, TValue> EnumIndexedValues<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry);
    void SetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, TValue value);
    void RemoveIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index);
    /// <summary>The indices of an indexed key that stand, each with the key's values under it.</summary>
    System.Collections.Generic.IEnumerable<JetBrains.Util.Pair<TIndex, TKey>> EnumIndexedKeys<TIndex, TKey>(SettingsIndexedKey key);
    void CreateIndexedKey(SettingsIndexedKey key, System.Collections.Generic.IDictionary<SettingsKey, object> indices);
    void DeleteIndexedKey(SettingsIndexedKey key, System.Collections.Generic.IDictionary<SettingsKey, object> indices);
    void SetKey<TKey>(SettingsIndexedKey key, TKey value, System.Collections.Generic.IDictionary<SettingsKey, object> indices);
  }
}
