// Stand-in for the vendor platform's JetHashSet: a hash set (the one of JetBrains.Util, which the
// one of the JetBrains namespace also is).
using System.Collections.Generic;

namespace JetBrains.Util
{
  public class JetHashSet<T> : JetBrains.JetHashSet<T>
  {
    public JetHashSet() { }
    public JetHashSet(IEnumerable<T> items) : base(items) { }
    public JetHashSet(IEqualityComparer<T> comparer) : base(comparer) { }
    public JetHashSet(IEnumerable<T> items, IEqualityComparer<T> comparer) : base(items, comparer) { }
  }
}
