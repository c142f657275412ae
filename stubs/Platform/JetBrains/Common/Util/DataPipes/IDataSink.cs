// Stand-in for the vendor platform's IDataSink: the end of a data pipe that values are put into.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataSink<T>
  {
    T Value { set; }
  }
}
