// Stand-in for the vendor platform's data pipes: IDataSink, where values are pushed to.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataSink<in T>
  {
    void Put(T value);
  }
}
