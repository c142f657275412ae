// Stand-in for the vendor platform's SettingsEntryAttribute: a settings entry with its default
// value.
using System;

namespace JetBrains.Application.Settings
{
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public sealed class SettingsEntryAttribute : Attribute
  {
    public SettingsEntryAttribute(object defaultValue, string description) { DefaultValue = defaultValue; Description = description; }
    public SettingsEntryAttribute(object defaultValue, Type resourceType, string descriptionResourceName) { DefaultValue = defaultValue; Description = descriptionResourceName; }

    public object DefaultValue { get; }
    public string Description { get; }
    /// <summary>The name the entry is stored under, where it differs from its member name.</summary>
    public string EntryNameOverride { get; set; }
    /// <summary>How the value is written to a settings file (a structured value as XML).</summary>
    public SettingsStoreSerializerType ValueSerializer { get; set; }
  }
}
