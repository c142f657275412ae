// Stand-in for the vendor platform's DictionaryEx: dictionary helpers.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Util
{
  public static class DictionaryEx
  {
    /// <summary>Adds the value under the key unless the value is null.</summary>
    public static void AddNotNull<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, TV value) { if (value != null) dictionary.Add(key, value); }
    /// <summary>The value of the key, created by the factory and added when the key is absent.</summary>
    public static TV GetOrCreateValue<TK, TV>(this IDictionary<TK, TV> dictionary, TK key) where TV : new() =>
      dictionary.GetOrCreateValue(key, () => new TV());

    public static TV GetOrCreateValue<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, Func<TK, TV> create)
    {
      if (dictionary.TryGetValue(key, out var value)) return value;
      value = create(key);
      dictionary.Add(key, value);
      return value;
    }

    public static TV GetOrCreateValue<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, Func<TV> create) =>
      dictionary.GetOrCreateValue(key, _ => create());

    public static TV GetOrCreate<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, Func<TK, TV> create) => dictionary.GetOrCreateValue(key, create);

    /// <summary>Adds the entry, and removes it when the lifetime ends.</summary>
    public static void Add<TK, TV>(this IDictionary<TK, TV> dictionary, Lifetime lifetime, TK key, TV value)
    {
      lifetime.Bracket(() => dictionary.Add(key, value), () => dictionary.Remove(key));
    }
  }
}
