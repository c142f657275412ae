// Stand-in for the vendor platform's SettingsIndexedEntryAttribute: a settings entry that keeps a
// value for each index (an IIndexedEntry field of a settings key class).
using System;

namespace JetBrains.Application.Settings
{
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public sealed class SettingsIndexedEntryAttribute : Attribute
  {
    public SettingsIndexedEntryAttribute(string description) { Description = description; }
    public SettingsIndexedEntryAttribute(Type resourceType, string descriptionResourceName) { Description = descriptionResourceName; }

    public string Description { get; }
  }
}
