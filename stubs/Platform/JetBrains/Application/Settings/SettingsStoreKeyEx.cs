// Stand-in for the vendor platform's reading of a whole settings key: an instance of the key's
// class whose entries (properties or fields) hold the values the store has for them.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace JetBrains.Application.Settings
{
  public static class SettingsStoreKeyEx
  {
    public static TKey GetKey<TKey>(this IContextBoundSettingsStore store) where TKey : class, new()
    {
      var key = new TKey();
      var getValue = typeof(IContextBoundSettingsStore).GetMethods().Single(m => m.Name == nameof(IContextBoundSettingsStore.GetValue) && m.IsGenericMethodDefinition);
      foreach (var property in typeof(TKey).GetProperties().Where(p => p.CanWrite && p.IsDefined(typeof(SettingsEntryAttribute))))
      {
        var parameter = Expression.Parameter(typeof(TKey));
        var entry = Expression.Lambda(typeof(Func<,>).MakeGenericType(typeof(TKey), property.PropertyType), Expression.Property(parameter, property), parameter);
        property.SetValue(key, getValue.MakeGenericMethod(typeof(TKey), property.PropertyType).Invoke(store, new object[] { entry }));
      }
      foreach (var field in typeof(TKey).GetFields().Where(f => !f.IsInitOnly && f.IsDefined(typeof(SettingsEntryAttribute))))
      {
        var parameter = Expression.Parameter(typeof(TKey));
        var entry = Expression.Lambda(typeof(Func<,>).MakeGenericType(typeof(TKey), field.FieldType), Expression.Field(parameter, field), parameter);
        field.SetValue(key, getValue.MakeGenericMethod(typeof(TKey), field.FieldType).Invoke(store, new object[] { entry }));
      }
      return key;
    }

    /// <summary>The key's values; the store reads each of them at once whatever the optimization asked.</summary>
    public static TKey GetKey<TKey>(this IContextBoundSettingsStore store, SettingsOptimization optimization) where TKey : class, new() => store.GetKey<TKey>();

    public static TKey GetKey<TKey>(this IContextBoundSettingsStore store, ISettingsOptimization optimization) where TKey : class, new() => store.GetKey<TKey>();
  }
}
