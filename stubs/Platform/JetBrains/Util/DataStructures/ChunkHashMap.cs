// Stand-in for the vendor platform's ChunkHashMap: a hash map.
using System.Collections.Generic;

namespace JetBrains.Util.DataStructures
{
  public class ChunkHashMap<TKey, TValue> : Dictionary<TKey, TValue>
  {
  }
}
