// Stand-in for the vendor platform's calculated settings helpers: properties that follow a scalar
// or an indexed entry of a bound store both ways (the stand-in's entries are not calculated).
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings.Calculated.Extensions
{
  public static class CalculatedSettingsEx
  {
    public static void SetValue<TKey, TValue>(this IContextBoundSettingsStore store, ICalculatedSettingsSchema schema,
      System.Linq.Expressions.Expression<Func<TKey, TValue>> entry, TValue value) => store.SetValue(entry, value);

    public static IProperty<TValue> GetValueProperty2<TKey, TValue>(this IContextBoundSettingsStore store, ICalculatedSettingsSchema schema, Lifetime lifetime,
      ApartmentForNotifications apartment, Expression<Func<TKey, TValue>> entry) =>
      store.GetValueProperty(lifetime, entry);

    public static IProperty<TValue> GetIndexedValueProperty2<TKey, TIndex, TValue>(this IContextBoundSettingsStore store, ICalculatedSettingsSchema schema,
      Lifetime lifetime, ApartmentForNotifications apartment, Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry, TIndex index)
    {
      var indexedEntry = store.Schema.GetIndexedEntry(entry);
      var property = new Property<TValue>($"{entry}[{index}]", store.GetIndexedValue(entry, index));
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) store.SetIndexedValue(entry, index, args.New);
      });
      store.Changed.Advise(lifetime, args =>
      {
        if (System.Linq.Enumerable.Contains(args.ChangedEntries, indexedEntry)) property.Value = store.GetIndexedValue(entry, index);
      });
      return property;
    }
  }
}
