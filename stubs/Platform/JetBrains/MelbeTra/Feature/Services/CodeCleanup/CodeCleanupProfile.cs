// Stand-in for the vendor platform's CodeCleanupProfile: a named set of the code cleanup's options.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  public class CodeCleanupProfile
  {
    private readonly Dictionary<string, object> mySettings = new Dictionary<string, object>();
    public CodeCleanupProfile(string name) { Name = name; }
    public string Name { get; }
    public void SetSetting<T>(CodeCleanupOptionDescriptor<T> descriptor, T value) => mySettings[descriptor.Name] = value;
  }
}
