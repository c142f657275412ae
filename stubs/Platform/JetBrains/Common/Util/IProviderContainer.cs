// Stand-in for the profiling engine's IProviderContainer: a snapshot container's holder of the pipe
// of one kind of its data.
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.Common.Util
{
  public interface IProviderContainer<out T>
  {
    IDataProvider<T> Data { get; }
  }
}
