// Stand-in for the vendor platform's JetHashSet: a hash set.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public class JetHashSet<T> : HashSet<T>
  {
    public JetHashSet() { }
    public JetHashSet(IEnumerable<T> items) : base(items) { }
    public JetHashSet(IEqualityComparer<T> comparer) : base(comparer) { }
    public JetHashSet(IEnumerable<T> items, IEqualityComparer<T> comparer) : base(items, comparer) { }
  }
}
