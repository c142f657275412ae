// Stand-in for the vendor platform's data pipes: IAsyncDataProvider, a data provider whose values may come on any thread.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IAsyncDataProvider<out T> : IDataProvider<T>
  {
  }
}
