// Stand-in for the vendor platform's data-flow IDictionaryEvents: a dictionary whose pairs added
// and removed can be listened to.
using System.Collections.Generic;

namespace JetBrains.DataFlow
{
  public interface IDictionaryEvents<TKey, TValue> : IDictionary<TKey, TValue>, IReadonlyCollectionEvents<KeyValuePair<TKey, TValue>>
  {
    new int Count { get; }
  }
}
