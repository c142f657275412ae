// Stand-in for the vendor platform's IRdTask: the pending result of a call.
using JetBrains.Collections.Viewable;

namespace JetBrains.Rd.Tasks
{
  public interface IRdTask<T>
  {
    IReadonlyProperty<RdTaskResult<T>> Result { get; }
  }
}
