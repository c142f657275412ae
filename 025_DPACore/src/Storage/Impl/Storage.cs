/*
 * Hands out sorted maps by name. Each map is created once and cached, so later requests for the
 * same name get the same instance. Persistent maps are kept in a file in the location's folder.
 * When the lifetime ends, all maps are disposed under the cache's lock.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.PersistentMap;
using JetBrains.Lifetimes;
using JetBrains.Serialization;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Storage.Impl
{
  /// <summary>
  /// Keeps each named map in a file of the location's folder; the maps are closed when the lifetime
  /// ends.
  /// </summary>
  [UsedImplicitly]
  public class Storage : IStorage
  {
    private readonly IStorageLocation myLocation;
    private readonly Dictionary<string, IDisposable> myMaps = new Dictionary<string, IDisposable>();

    public Storage(Lifetime lifetime, [NotNull] IStorageLocation location)
    {
      myLocation = location ?? throw new ArgumentNullException(nameof(location));
      lifetime.OnTermination(() =>
      {
        lock (myMaps)
        {
          foreach (var map in myMaps.Values)
            map.Dispose();
          myMaps.Clear();
        }
      });
    }

    public IPersistentSortedMap<TKey, TValue> GetMap<TKey, TValue>(
      string name, IUnsafeMarshaller<TKey> keyMarshaller, IUnsafeMarshaller<TValue> valueMarshaller, bool persistent)
    {
      lock (myMaps)
      {
        // A repeated name returns the cached map cast to the requested types, so asking for the
        // same name with other key or value types throws an InvalidCastException.
        if (myMaps.TryGetValue(name, out var existing))
          return (IPersistentSortedMap<TKey, TValue>)existing;
        // The name "strings", for example, becomes strings.map in the location's directory; a
        // non-persistent map gets a null path.
        var file = persistent ? (myLocation.Directory / (name + ".map")).FullPath : null;
        var map = new PersistentSortedMap<TKey, TValue>(file, keyMarshaller, valueMarshaller);
        myMaps.Add(name, map);
        return map;
      }
    }
  }
}
