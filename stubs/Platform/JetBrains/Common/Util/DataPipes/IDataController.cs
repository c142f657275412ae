// Stand-in for the vendor platform's IDataController: a data pipe whose value can also be set.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataController<T> : IDataProvider<T>, IDataSink<T>
  {
    new T Value { get; set; }
  }
}
