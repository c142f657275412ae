// Stand-in for the vendor platform's SettingsKeyAttribute: marks a class whose fields are
// settings entries, under a parent key.
using System;

namespace JetBrains.Application.Settings
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class SettingsKeyAttribute : Attribute
  {
    public SettingsKeyAttribute(Type parent, string description) { Parent = parent; Description = description; }
    public SettingsKeyAttribute(Type parent, Type resourceType, string descriptionResourceName) { Parent = parent; Description = descriptionResourceName; }

    public Type Parent { get; }
    public string Description { get; }
    /// <summary>The name the key is stored under, where it differs from its class name.</summary>
    public string KeyNameOverride { get; set; }
  }
}
