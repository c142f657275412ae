/*
 * Generic key-value cache contract with lookup, indexer get and set, and removal.
 */
namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Cache
{
    public interface ICache<TKey, TValue>
    {
        bool ContainsKey(TKey key);
        bool TryGetValue(TKey key, out TValue value);

        TValue this[TKey key] { get; set; }

        void Remove(TKey key);
    }
}
