/*
 * Gives each distinct string one id and persists it in the "strings" map. It keeps a reverse index
 * from string to id, which the constructor fills from the map, so strings stored in an earlier run
 * get their old ids back.
 */
using System.Collections.Generic;
using DPA.Core.Model.Id;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Storage.Impl
{
  public class StringStorage : IStringStorage
  {
    private readonly IIdGenerator myIdGenerator;
    private readonly IPersistentSortedMap<StringId, string> myStrings;
    private readonly Dictionary<string, StringId> myIds = new Dictionary<string, StringId>();

    public StringStorage(IStorageScope storageScope, IIdGenerator idGenerator)
    {
      myIdGenerator = idGenerator;
      myStrings = storageScope.GetMap("strings", StringId.UnsafeMarshaller, UnsafeMarshallers.UnicodeStringMarshaller, true);
      foreach (var pair in myStrings) myIds[pair.Value] = pair.Key;
    }

    public PersistedString PersistString(string value)
    {
      // A null string is not stored and gets the empty id, which LoadString turns back into null.
      if (value == null) return new PersistedString(StringId.Empty, null);
      lock (myIds)
      {
        // Only a string not seen before takes a new id; a second call with "abc" returns the id
        // given to "abc" the first time.
        if (!myIds.TryGetValue(value, out var id))
        {
          id = myIdGenerator.NextStringId();
          myStrings[id] = value;
          myIds.Add(value, id);
        }
        return new PersistedString(id, value);
      }
    }

    public string LoadString(StringId id) => id.IsEmpty ? null : myStrings.TryGetValue(id, out var value) ? value : null;
  }
}
