// Stand-in for the vendor platform's dictionary helpers.
using System.Collections.Generic;

namespace JetBrains
{
  public static class DictionaryEx
  {
    /// <summary>The value for the key, or the default when there is none.</summary>
    public static TValue GetValueSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
      key != null && dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>The value for the key, or the default when there is none (the dictionary class itself, so where the collections' helper is imported too this one is chosen).</summary>
    public static TValue GetValueSafe<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) =>
      key != null && dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>The value for the key, or the default when there is none.</summary>
    public static TValue GetReadOnlyValueSafe<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key) =>
      key != null && dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>Adds the value under the key while the lifetime lasts.</summary>
    public static void Add<TKey, TValue>(IDictionary<TKey, TValue> dictionary, JetBrains.Lifetimes.Lifetime lifetime, TKey key, TValue value) =>
      lifetime.Bracket(() => dictionary.Add(key, value), () => dictionary.Remove(key));
    /// <summary>The value for the key, or the given default when there is none.</summary>
    public static TValue GetReadOnlyValueSafe<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue) =>
      key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;
  }
}
