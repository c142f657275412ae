// Stand-in for the vendor platform's ISettingsStorage: a storage of settings that mount points make
// a layer of the settings store; this one keeps its values in memory, by entry and index.
using System.Collections.Concurrent;

namespace JetBrains.Application.Settings.Storage
{
  public interface ISettingsStorage
  {
    string Name { get; }

    /// <summary>The values of the storage, by entry and index (null for a scalar entry's).</summary>
    ConcurrentDictionary<(SettingsEntry Entry, object Index), object> Values { get; }
  }
}
