// Stand-in for the vendor platform's extraction of one indexed key class's changes from a change of
// a live settings file.
using System.Linq;

namespace JetBrains.Application.Settings
{
  public static class SettingsStoreChangeArgsEx
  {
    public static IndexedKeysChanges ExtractIndexKeysChanges<TKey>(this SettingsStoreChangeArgs args, SettingsFileLive file)
    {
      var keys = args.KeyInstances.Where(key => key.KeyName == typeof(TKey).Name).ToList();
      return new IndexedKeysChanges(
        keys.Where(key => key.Kind == SettingsStoreChangeArgs.KeyChangeKind.Added).ToList(),
        keys.Where(key => key.Kind == SettingsStoreChangeArgs.KeyChangeKind.Changed).ToList(),
        keys.Where(key => key.Kind == SettingsStoreChangeArgs.KeyChangeKind.Removed).ToList());
    }
  }
}
