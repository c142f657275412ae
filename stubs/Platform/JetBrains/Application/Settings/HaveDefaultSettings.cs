// Stand-in for the vendor platform's HaveDefaultSettings: a component that gives entries of a
// settings key class defaults that their attributes cannot (by platform, or indexed values). It
// fills the default layer when it is created; the store reads that layer under the values written
// to it.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Util;

namespace JetBrains.Application.Settings
{
  public abstract class HaveDefaultSettings<TKey>
  {
    protected HaveDefaultSettings(ISettingsSchema settingsSchema, ILogger logger)
    {
      InitDefaultSettings(DefaultSettingsLayer.Instance);
    }

    public abstract void InitDefaultSettings(ISettingsStorageMountPoint mountPoint);

    public abstract string Name { get; }

    protected void SetValue<TValue>(ISettingsStorageMountPoint mountPoint, Expression<Func<TKey, TValue>> entry, TValue value) =>
      mountPoint.SetValue(SettingsSchema.Instance.GetScalarEntry(entry), null, value);

    protected void SetIndexedValue<TIndex, TValue>(ISettingsStorageMountPoint mountPoint, Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry,
      TIndex index, TValue value) =>
      mountPoint.SetValue(SettingsSchema.Instance.GetIndexedEntry(entry), index, value);
  }
}
