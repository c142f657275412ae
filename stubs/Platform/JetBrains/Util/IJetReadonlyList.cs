// Stand-in for the vendor platform's IJetReadonlyList: a read-only list.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public interface IJetReadonlyList<out T> : IReadOnlyList<T>
  {
  }
}
