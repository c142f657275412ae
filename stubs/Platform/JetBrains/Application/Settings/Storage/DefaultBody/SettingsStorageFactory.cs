// Stand-in for the vendor platform's SettingsStorageFactory: creates a settings storage (kept in
// memory here, see ISettingsStorage).
using System.Collections.Concurrent;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Settings.Storage.DefaultBody
{
  public static class SettingsStorageFactory
  {
    public static ISettingsStorage CreateStorage(Lifetime lifetime, string name, ILogger logger, InternKeyPathComponent interned) => new MemoryStorage(name);

    private sealed class MemoryStorage : ISettingsStorage
    {
      public MemoryStorage(string name) { Name = name; }
      public string Name { get; }
      public ConcurrentDictionary<(SettingsEntry Entry, object Index), object> Values { get; } = new ConcurrentDictionary<(SettingsEntry Entry, object Index), object>();
    }
  }
}
