/*
 * Lookup helpers for Dictionary that make the missing-key case explicit. One throws with the key
 * in its message, one falls back to the default value, and one adds without overwriting.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils;

internal static class DictionaryExtensions
{
    public static TValue GetValue<TKey, TValue> (this Dictionary<TKey, TValue> dictionary, TKey key) where TKey : notnull
    {
        if (dictionary.TryGetValue (key, out var value))
            return value;
        throw new InvalidOperationException ($"Element not found: {key}");
    }

    [CanBeNull]
    public static TValue? GetValueOrDefault<TKey, TValue> (this Dictionary<TKey, TValue> dictionary, TKey key) where TKey : notnull
    {
        // When the key is absent, TryGetValue leaves value at its default, so a missing key and a
        // stored null or 0 look the same to callers.
        dictionary.TryGetValue (key, out var value);
        return value;
    }

    public static bool TryAdd<TKey, TValue> (this Dictionary<TKey, TValue> dictionary, TKey key, TValue value) where TKey : notnull
    {
        // An existing entry is left untouched and false is returned, so the indexer below only
        // ever writes new keys.
        if (dictionary.ContainsKey (key))
            return false;

        dictionary[key] = value;
        return true;
    }
}
