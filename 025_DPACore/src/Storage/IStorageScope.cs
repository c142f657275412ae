using JetBrains.Serialization;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Storage
{
  /// <summary>
  /// Opens the named maps of one storage.
  /// </summary>
  public interface IStorageScope
  {
    /// <summary>
    /// The map of this name, opened once and shared by every caller; a persistent map is kept in the
    /// storage's folder, another lives as long as the storage.
    /// </summary>
    IPersistentSortedMap<TKey, TValue> GetMap<TKey, TValue>(
      string name, IUnsafeMarshaller<TKey> keyMarshaller, IUnsafeMarshaller<TValue> valueMarshaller, bool persistent);
  }
}
