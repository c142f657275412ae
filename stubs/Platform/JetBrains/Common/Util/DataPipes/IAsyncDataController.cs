// Stand-in for the vendor platform's data pipes: IAsyncDataController, the writable side of an asynchronous data provider.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IAsyncDataController<T> : IDataController<T>, IAsyncDataProvider<T>
  {
  }
}
