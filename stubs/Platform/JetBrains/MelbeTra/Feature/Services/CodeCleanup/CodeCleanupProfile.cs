// Stand-in for the vendor platform's CodeCleanupProfile: a named set of the code cleanup's options, by id;
// a built-in profile has its kind.
using System;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  public class CodeCleanupProfile
  {
    private readonly Dictionary<string, object> mySettings = new Dictionary<string, object>();
    public CodeCleanupProfile(string name) : this(name, Guid.NewGuid().ToString()) { }
    public CodeCleanupProfile(string name, string id, CodeCleanupService.DefaultProfileType? defaultProfileType = null)
    {
      Name = name;
      Id = id;
      DefaultProfileType = defaultProfileType;
    }

    public string Name { get; set; }
    public string Id { get; }
    public string FullName => Name;
    public string ShortName => Name;
    public CodeCleanupService.DefaultProfileType? DefaultProfileType { get; }
    public bool IsDefault => DefaultProfileType != null;
    public void SetSetting<T>(CodeCleanupOptionDescriptor<T> descriptor, T value) => mySettings[descriptor.Name] = value;
    public T GetSetting<T>(CodeCleanupOptionDescriptor<T> descriptor) => mySettings.TryGetValue(descriptor.Name, out var value) ? (T)value : default;

    /// <summary>A new profile of the name with this one's options.</summary>
    public CodeCleanupProfile Clone(string name)
    {
      var clone = new CodeCleanupProfile(name);
      foreach (var setting in mySettings) clone.mySettings[setting.Key] = setting.Value;
      return clone;
    }
  }
}
