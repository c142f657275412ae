// Stand-in for the vendor platform's HashMap: a dictionary.
using System.Collections.Generic;

namespace JetBrains.Util.Collections
{
  public class HashMap<TKey, TValue> : Dictionary<TKey, TValue>
  {
  }
}
