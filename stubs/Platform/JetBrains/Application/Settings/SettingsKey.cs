// Stand-in for the vendor platform's SettingsKey: one settings key class of the schema.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JetBrains.Application.Settings
{
  public class SettingsKey
  {
    public SettingsKey(Type keyClass) { KeyClass = keyClass; }

    public Type KeyClass { get; }
    public Type KeyType => KeyClass;

    /// <summary>The name the key is stored under.</summary>
    public string Name => KeyClass.GetCustomAttribute<SettingsKeyAttribute>()?.KeyNameOverride ?? KeyClass.Name;

    public IEnumerable<SettingsScalarEntry> ScalarEntries =>
      KeyClass.GetMembers().Where(m => m.IsDefined(typeof(SettingsEntryAttribute), false)).Select(m => new SettingsScalarEntry(m));

    public override bool Equals(object obj) => obj is SettingsKey other && other.KeyClass == KeyClass;
    public override int GetHashCode() => KeyClass.GetHashCode();
    public override string ToString() => Name;
  }
}
