// Stand-in for the vendor platform's metadata of a settings layer: values by key, such as whether
// the layer is hidden from the user.
using System.Collections.Concurrent;

namespace JetBrains.Application.Settings.Implementation
{
  public sealed class MountPointMetadata
  {
    private readonly ConcurrentDictionary<string, object> myValues = new ConcurrentDictionary<string, object>();

    public MountPointMetadata AsUntyped => this;

    public void Set(string key, object value) => myValues[key] = value;

    public bool TryGet<T>(string key, out T value)
    {
      var found = myValues.TryGetValue(key, out var stored) && stored is T;
      value = found ? (T)stored : default;
      return found;
    }
  }
}
