// Stand-in for the vendor platform's database of the shell's caches: each named map is a persistent
// sorted map in its own file below the caches' folder.
using JetBrains.Serialization;
using JetBrains.Util;
using JetBrains.Util.PersistentMap;

namespace JetBrains.Application.PersistentMap
{
  public sealed class ShellCachesDb
  {
    private readonly FileSystemPath myLocation;

    public ShellCachesDb(FileSystemPath location) { myLocation = location; }

    public IPersistentSortedMap<TKey, TValue> GetMap<TKey, TValue>(string name, IUnsafeMarshaller<TKey> keyMarshaller,
      IUnsafeMarshaller<TValue> valueMarshaller, bool isCache) =>
      new PersistentSortedMap<TKey, TValue>(myLocation.Combine(name + ".map").FullPath, keyMarshaller, valueMarshaller);
  }
}
