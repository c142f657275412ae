/*
 * Persists the descriptors of muted issues in a sorted map named issue_filter and keeps an
 * in-memory index from descriptor to storage key for lookups. The constructor rebuilds that index
 * from disk and deletes entries unused for 30 days. Add, Remove and Match then update the index
 * and the map together under one lock. Match refreshes an entry's last-usage time, at most once an
 * hour, so descriptors that keep matching do not expire.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.PersistentMap;
using DPA.Core.Storage;
using DPA.Core.Model.Id;
using JetBrains.Application.Settings;
using Newtonsoft.Json;
using JetBrains.Serialization;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Util.PersistentMap;

namespace DPA.Monitoring.Services.Issues
{
  [UsedImplicitly]
  public class IssueFilterStorage : IIssueFilterStorage
  {
    private static readonly TimeSpan ourIssueExpiration = TimeSpan.FromDays(30);

    private readonly IPersistentSortedMap<StorageItemId, IssueFilterStorageItem> myStorage;

    /// <summary>
    /// Mirror of the map keyed by descriptor; Add, Remove and Match also lock on it.
    /// </summary>
    private readonly Dictionary<IssueSemanticDescriptor, StorageItemId> myItems = new();

    public IssueFilterStorage(Lifetime lifetime, IStorageScope storageScope) {
      myStorage = storageScope.GetMap<StorageItemId, IssueFilterStorageItem>(
        "issue_filter",
        new Marshaler(),
        new Marshaler(),
        true);

      List<StorageItemId> keysToDelete = new();
      var now = DateTime.Now;
      // Index loading and expiration share one pass, and the constructor takes no lock. Example:
      // an entry last used 31 days ago exceeds the 30-day limit and is queued for deletion.
      foreach (var pair in myStorage) {
        if (pair.Value.Descriptor != null) {
          myItems[pair.Value.Descriptor] = pair.Key;
        }
        if (now - pair.Value.LastUsage > ourIssueExpiration) {
          keysToDelete.Add(pair.Key);
        }
      }

      // Deletion waits until after the loop so the map is not changed while it is being
      // enumerated.
      keysToDelete.ForEach(x => myStorage.Remove(x));
    }

    public void Add(IssueSemanticDescriptor descriptor, DateTime now) {
      lock (myItems) {
        // A fresh Guid is made on each call but stored only when the descriptor is new, so adding
        // the same descriptor twice keeps the first key and time.
        var id = new StorageItemId(Guid.NewGuid());
        if (myItems.TryAdd(descriptor, id)) {
          myStorage.Add(id, new IssueFilterStorageItem(descriptor, now));
        }
      }
    }

    public void Remove(IssueSemanticDescriptor descriptor) {
      lock (myItems) {
        if (myItems.Remove(descriptor, out var id)) {
          myStorage.Remove(id);
        }
      }
    }

    public bool Match(IssueSemanticDescriptor descriptor, DateTime now) {
      lock (myItems) {
        if (!myItems.TryGetValue(descriptor, out var id)) {
          return false;
        }

        // The item is a struct copy, so the new time must be written back. Example: last use 09:00
        // and now 09:30 gives no write; now 10:05 stores 10:05.
        if (myStorage.TryGetValue(id, out var item) && item.LastUsage < now - TimeSpan.FromHours(1)) {
          item.LastUsage = now;
          myStorage[id] = item;
        }

        return true;
      }
    }

    private readonly record struct StorageItemId(Guid Id) : IId
    {
      public bool IsEmpty => Id == Guid.Empty;
    }

    private record struct IssueFilterStorageItem(
      IssueSemanticDescriptor Descriptor,
      DateTime LastUsage);

    /// <summary>
    /// Stores keys as Guid strings and items as JSON strings.
    /// </summary>
    private struct Marshaler : IUnsafeMarshaller<StorageItemId>, IUnsafeMarshaller<IssueFilterStorageItem> {
      void IUnsafeMarshaller<StorageItemId>.Marshal(UnsafeWriter writer, StorageItemId value) {
        Marshal(writer, value.Id.ToString());
      }

      StorageItemId IUnsafeMarshaller<StorageItemId>.Unmarshal(UnsafeReader reader) {
        return new StorageItemId(Guid.Parse(Unmarshal(reader)));
      }

      void IUnsafeMarshaller<IssueFilterStorageItem>.Marshal(UnsafeWriter writer, IssueFilterStorageItem value) {
        Marshal(writer, JsonConvert.SerializeObject(value));
      }

      IssueFilterStorageItem IUnsafeMarshaller<IssueFilterStorageItem>.Unmarshal(UnsafeReader reader) {
        // Unreadable JSON yields an item with a default descriptor and a LastUsage of
        // DateTime.MinValue, which the constructor's expiration pass deletes.
        return JetBrains.Util.Logging.Logger.CatchIgnore(() => JsonConvert.DeserializeObject<IssueFilterStorageItem>(Unmarshal(reader)),
          new IssueFilterStorageItem(default, DateTime.MinValue));
      }

      private static void Marshal(UnsafeWriter writer, string value) {
        writer.WriteString(value);
      }

      private static string Unmarshal(UnsafeReader reader) {
        return reader.ReadString();
      }
    }
  }
}
