// Stand-in for the vendor platform's data pipes: IDataProvider, a value that its subscribers get now (when it has one) and after each change.
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataProvider<out T> : IDataNotifier<T>
  {
    T Value { get; }
    bool HasValue { get; }
  }
}
