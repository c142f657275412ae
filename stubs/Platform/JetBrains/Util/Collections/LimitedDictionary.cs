// Stand-in for the vendor platform's LimitedDictionary: a dictionary that keeps at most a given
// number of entries, dropping the one used least recently when a new one comes in.
using System;
using System.Collections.Generic;

namespace JetBrains.Util.Collections
{
  public class LimitedDictionary<TKey, TValue>
  {
    private readonly int myMaxSize;
    private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> myNodes = new();
    private readonly LinkedList<KeyValuePair<TKey, TValue>> myUsage = new();

    public LimitedDictionary(int maxSize) { myMaxSize = maxSize; }

    public bool TryGetItem(TKey key, out TValue value)
    {
      if (!myNodes.TryGetValue(key, out var node))
      {
        value = default;
        return false;
      }
      myUsage.Remove(node);
      myUsage.AddFirst(node);
      value = node.Value.Value;
      return true;
    }

    public TValue GetItemWithCache(TKey key, Func<TKey, TValue> factory)
    {
      if (TryGetItem(key, out var value)) return value;
      value = factory(key);
      myNodes[key] = myUsage.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
      if (myNodes.Count > myMaxSize)
      {
        myNodes.Remove(myUsage.Last!.Value.Key);
        myUsage.RemoveLast();
      }
      return value;
    }
  }
}
