// Stand-in for the profiling engine's IAccessor: access to a snapshot's data for as long as a
// lifetime lasts.
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util
{
  public interface IAccessor<out T>
  {
    T Get(Lifetime lifetime);
  }
}
