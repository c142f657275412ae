/*
 * Implements the cache interface but stores nothing, so every lookup misses and reads return
 * default.
 */
namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Cache;

public class NoOpCache<TKey, TValue> : ICache<TKey, TValue>
{
  public TValue this[TKey key]
  {
    get => default!;
    set { }
  }

  public bool ContainsKey(TKey key) => false;

  public void Remove(TKey key)
  {
  }

  public bool TryGetValue(TKey key, out TValue value)
  {
    value = default!;
    return false;
  }
}
