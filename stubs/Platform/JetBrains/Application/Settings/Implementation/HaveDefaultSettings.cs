// Stand-in for the vendor platform's HaveDefaultSettings: a part's default settings under a key,
// written into the layer that is mounted for them: entries by their key class's member (indexed
// entries by their index), indexed keys by their indices. Defaults that the entries' attributes
// cannot give (by platform, or indexed values) are read by the store under the values written to it.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Util;

namespace JetBrains.Application.Settings.Implementation
{
  public abstract class HaveDefaultSettings<TRootKey> : IHaveDefaultSettings
  {
    protected HaveDefaultSettings(ISettingsSchema settingsSchema, ILogger logger)
    {
      SettingsSchema = settingsSchema;
      Logger = logger;
    }

    protected ISettingsSchema SettingsSchema { get; }
    protected ILogger Logger { get; }

    public abstract string Name { get; }
    public abstract void InitDefaultSettings(ISettingsStorageMountPoint mountPoint);

    /// <summary>The indexed key's object at its index, with its own index only.</summary>
    protected void SetIndexedKey<TKey>(ISettingsStorageMountPoint mountPoint, TKey value, object index)
    {
      var key = SettingsSchema.GetIndexedKey<TKey>();
      mountPoint.SetIndexedKey(key, new Dictionary<SettingsKey, object> { { key, index } }, value);
    }

    /// <summary>
    /// The entry's value: of the indexed key at the indices where they are given (the key is created
    /// there if it does not stand yet), else of the key's one entry.
    /// </summary>
    protected void SetValue<TKey, TValue>(ISettingsStorageMountPoint mountPoint, Expression<Func<TKey, TValue>> entry, TValue value,
      IDictionary<SettingsKey, object> indices = null)
    {
      if (indices == null)
      {
        mountPoint.SetValue(global::JetBrains.Application.Settings.SettingsSchema.Instance.GetScalarEntry(entry), null, value);
        return;
      }
      var member = ((MemberExpression)entry.Body).Member;
      var key = SettingsSchema.GetIndexedKey<TKey>();
      if (!mountPoint.IsIndexedKeyDefined(key, indices)) mountPoint.CreateIndexedKey(key, indices);
      var target = mountPoint.GetIndexedKey(key, indices);
      if (member is FieldInfo field) field.SetValue(target, value);
      else ((PropertyInfo)member).SetValue(target, value);
      mountPoint.SetIndexedKey(key, indices, target);
    }

    protected void SetIndexedValue<TIndex, TValue>(ISettingsStorageMountPoint mountPoint, Expression<Func<TRootKey, IIndexedEntry<TIndex, TValue>>> entry,
      TIndex index, TValue value) =>
      mountPoint.SetValue(global::JetBrains.Application.Settings.SettingsSchema.Instance.GetIndexedEntry(entry), index, value);
  }
}
