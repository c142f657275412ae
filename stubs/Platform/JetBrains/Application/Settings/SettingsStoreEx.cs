// Stand-in for the vendor platform's settings helpers: a store bound to a context while a lifetime
// lasts, and a property that follows a settings entry both ways.
using System.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings
{
  public static class SettingsStoreEx
  {
    /// <summary>The value of the indexed entry at the index, null where the store holds none.</summary>
    public static object GetIndexedValue(this IContextBoundSettingsStore store, SettingsIndexedEntry entry, object index, IDictionary<SettingsKey, object> keyIndices) =>
      store.EnumIndexedValues(entry).FirstOrDefault(pair => Equals(pair.Key, index)).Value;

    /// <summary>Sets the indexed entry's value at the index; the key's indices (none here: null) stand for the indexed keys above it.</summary>
    public static void SetIndexedValue(this IContextBoundSettingsStore store, SettingsIndexedEntry entry, object index, IDictionary<SettingsKey, object> keyIndices, object value)
    {
      var member = entry.Member;
      var entryType = member is System.Reflection.FieldInfo field ? field.FieldType : ((System.Reflection.PropertyInfo)member).PropertyType;
      var key = Expression.Parameter(member.DeclaringType!);
      var lambda = Expression.Lambda(typeof(Func<,>).MakeGenericType(member.DeclaringType, entryType), Expression.MakeMemberAccess(key, member), key);
      var types = entryType.GetGenericArguments();
      typeof(IContextBoundSettingsStore).GetMethods().Single(m => m.Name == nameof(IContextBoundSettingsStore.SetIndexedValue))
        .MakeGenericMethod(member.DeclaringType, types[0], types[1]).Invoke(store, new[] { lambda, index, value });
    }

    public static IContextBoundSettingsStoreLive BindToContextLive(this ISettingsStore store, Lifetime lifetime, ContextRange range) =>
      new Live(store.BindToContextTransient(range));

    /// <summary>The action runs on each change of an entry of the key while the lifetime lasts.</summary>
    public static void AdviseChange(this IContextBoundSettingsStoreLive store, Lifetime lifetime, SettingsKey key, Action action) =>
      store.SettingsStore.AdviseChange(lifetime, key, action);

    public static IProperty<TValue> GetValueProperty<TKey, TValue>(this IContextBoundSettingsStore store, Lifetime lifetime, Expression<Func<TKey, TValue>> entry)
    {
      var property = new Property<TValue>(lifetime, entry.ToString());
      store.SetBinding(lifetime, store.Schema.GetScalarEntry(entry), property);
      return property;
    }

    /// <summary>A property that follows a settings entry (the entry is not indexed: no index is given).</summary>
    public static IProperty<TValue> GetValueProperty<TKey, TValue>(this IContextBoundSettingsStore store, Lifetime lifetime, Expression<Func<TKey, TValue>> entry, IDictionary<SettingsKey, object> keyIndices) =>
      store.GetValueProperty(lifetime, entry);

    /// <summary>A property that follows a settings entry; its changes are told on the apartment given.</summary>
    public static IProperty<TValue> GetValueProperty2<TKey, TValue>(this IContextBoundSettingsStore store, Lifetime lifetime, Expression<Func<TKey, TValue>> entry, ApartmentForNotifications apartment) =>
      store.GetValueProperty(lifetime, entry);

    /// <summary>A property of the indexed entry's values that follows the entry while the lifetime lasts.</summary>
    public static IProperty<IDictionary<TIndex, TValue>> GetIndexedProperty<TKey, TIndex, TValue>(this IContextBoundSettingsStore store, Lifetime lifetime, Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry)
    {
      var property = new Property<IDictionary<TIndex, TValue>>(lifetime, entry.ToString()) { Value = store.EnumIndexedValues(entry) };
      store.Changed.Advise(lifetime, _ =>
      {
        var values = store.EnumIndexedValues(entry);
        var old = property.Value;
        if (values.Count != old.Count || values.Any(pair => !old.TryGetValue(pair.Key, out var value) || !Equals(value, pair.Value)))
          property.Value = values;
      });
      return property;
    }

    /// <summary>The value of the indexed entry at the index; the key's indices (none here: null) stand for the indexed keys above it.</summary>
    public static TValue GetIndexedValue<TKey, TIndex, TValue>(this IContextBoundSettingsStore store, Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, IDictionary<SettingsKey, object> keyIndices) =>
      store.GetIndexedValue(entry, index);

    public static void RemoveIndexedValue<TKey, TIndex, TValue>(this IContextBoundSettingsStore store, Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, IDictionary<SettingsKey, object> keyIndices) =>
      store.RemoveIndexedValue(entry, index);

    private sealed class Live : IContextBoundSettingsStoreLive
    {
      private readonly IContextBoundSettingsStore myStore;
      public Live(IContextBoundSettingsStore store) { myStore = store; }
      public SettingsSchema Schema => myStore.Schema;
      public ISettingsStore SettingsStore => myStore.SettingsStore;
      public TValue GetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry) => myStore.GetValue(entry);
      public object GetValue(SettingsScalarEntry entry) => myStore.GetValue(entry);
      public void SetValue<TKey, TValue>(Expression<Func<TKey, TValue>> entry, TValue value) => myStore.SetValue(entry, value);
      public void SetBinding<T>(Lifetime lifetime, SettingsScalarEntry entry, IProperty<T> property) => myStore.SetBinding(lifetime, entry, property);
      public TValue GetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) => myStore.GetIndexedValue(entry, index);
      public System.Collections.Generic.IDictionary<object, object> EnumIndexedValues(SettingsIndexedEntry entry) => myStore.EnumIndexedValues(entry);
      public JetBrains.Collections.Viewable.ISource<SettingsStoreChangeArgs> Changed => myStore.Changed;
      public IDictionary<TIndex, TValue> EnumIndexedValues<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) => myStore.EnumIndexedValues(entry);
      public void SetIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index, TValue value) => myStore.SetIndexedValue(entry, index, value);
      public void RemoveIndexedValue<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index) => myStore.RemoveIndexedValue(entry, index);
      public System.Collections.Generic.IEnumerable<JetBrains.Util.Pair<TIndex, TKey>> EnumIndexedKeys<TIndex, TKey>(SettingsIndexedKey key) => myStore.EnumIndexedKeys<TIndex, TKey>(key);
      public void CreateIndexedKey(SettingsIndexedKey key, System.Collections.Generic.IDictionary<SettingsKey, object> indices) => myStore.CreateIndexedKey(key, indices);
      public void DeleteIndexedKey(SettingsIndexedKey key, System.Collections.Generic.IDictionary<SettingsKey, object> indices) => myStore.DeleteIndexedKey(key, indices);
      public void SetKey<TKey>(SettingsIndexedKey key, TKey value, System.Collections.Generic.IDictionary<SettingsKey, object> indices) => myStore.SetKey(key, value, indices);
    }
  }
}
