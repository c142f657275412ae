// Stand-in for the vendor platform's data pipes: IDataController, the writable side of a data provider.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataController<T> : IDataProvider<T>
  {
    new T Value { get; set; }
  }
}
