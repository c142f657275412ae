// Stand-in for the vendor platform's SettingsSchema: finds the entry that a lambda over a settings
// key class names, such as (VcxFilterSettings s) => s.UseFilters.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace JetBrains.Application.Settings
{
  [ShellComponent]
  public sealed class SettingsSchema : ISettingsSchema
  {
    public static readonly SettingsSchema Instance = new SettingsSchema();


    public SettingsScalarEntry GetScalarEntry(LambdaExpression entry) =>
      entry.Body is MemberExpression member && member.Member.IsDefined(typeof(SettingsEntryAttribute), false)
        ? new SettingsScalarEntry(member.Member)
        : throw new ArgumentException($"'{entry}' does not name a settings entry");

    /// <summary>The member of an indexed entry that a lambda names, such as (ConfigurationsStore s) => s.Configurations.</summary>
    public MemberInfo GetIndexedEntryMember(LambdaExpression entry) =>
      entry.Body is MemberExpression member && member.Member.IsDefined(typeof(SettingsIndexedEntryAttribute), false)
        ? member.Member
        : throw new ArgumentException($"'{entry}' does not name an indexed settings entry");

    public SettingsScalarEntry GetScalarEntry<TKey, TEntry>(Expression<Func<TKey, TEntry>> entry) => GetScalarEntry((LambdaExpression)entry);

    public SettingsIndexedEntry GetIndexedEntry(LambdaExpression entry) =>
      entry.Body is MemberExpression member && member.Member.IsDefined(typeof(SettingsIndexedEntryAttribute), false)
        ? new SettingsIndexedEntry(member.Member)
        : throw new ArgumentException($"'{entry}' does not name an indexed settings entry");

    public SettingsIndexedEntry GetIndexedEntry<TKey, TIndex, TValue>(Expression<Func<TKey, IIndexedEntry<TIndex, TValue>>> entry) => GetIndexedEntry((LambdaExpression)entry);

    public SettingsKey GetKey<TKey>() =>
      typeof(TKey).IsDefined(typeof(SettingsKeyAttribute), false) ? new SettingsKey(typeof(TKey)) : throw new ArgumentException($"{typeof(TKey).Name} is not a settings key");

    /// <summary>The key of settings that stand once for each index (SettingsIndexedKeyAttribute).</summary>
    public SettingsIndexedKey GetIndexedKey<TKey>() =>
      typeof(TKey).IsDefined(typeof(SettingsIndexedKeyAttribute), false) ? new SettingsIndexedKey(typeof(TKey)) : throw new ArgumentException($"{typeof(TKey).Name} is not an indexed settings key");
  }
}
