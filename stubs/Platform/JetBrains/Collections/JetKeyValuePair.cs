// Stand-in for the vendor platform's JetKeyValuePair: makes key-value pairs.
using System.Collections.Generic;

namespace JetBrains.Collections
{
  public static class JetKeyValuePair
  {
    public static KeyValuePair<TKey, TValue> Of<TKey, TValue>(TKey key, TValue value) => new KeyValuePair<TKey, TValue>(key, value);
  }
}
