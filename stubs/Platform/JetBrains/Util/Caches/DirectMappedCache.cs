// Stand-in for the vendor platform's DirectMappedCache: a cache of a fixed number of slots, where a
// key that lands in a taken slot replaces the entry there.
using System;
using System.Collections.Generic;

namespace JetBrains.Util.Caches
{
  public sealed class DirectMappedCache<TKey, TValue>
  {
    private readonly (bool taken, TKey key, TValue value)[] mySlots;

    public DirectMappedCache(int size) { mySlots = new (bool, TKey, TValue)[size]; }

    public TValue GetOrCreate<TState>(TKey key, TState state, Func<TKey, TState, TValue> create)
    {
      var index = (EqualityComparer<TKey>.Default.GetHashCode(key) & int.MaxValue) % mySlots.Length;
      lock (mySlots)
        if (mySlots[index].taken && EqualityComparer<TKey>.Default.Equals(mySlots[index].key, key))
          return mySlots[index].value;
      var value = create(key, state);
      lock (mySlots) mySlots[index] = (true, key, value);
      return value;
    }

    /// <summary>Empties the key's slot if the key is in it.</summary>
    public void Forget(TKey key)
    {
      var index = (EqualityComparer<TKey>.Default.GetHashCode(key) & int.MaxValue) % mySlots.Length;
      lock (mySlots)
        if (mySlots[index].taken && EqualityComparer<TKey>.Default.Equals(mySlots[index].key, key))
          mySlots[index] = default;
    }
  }
}
