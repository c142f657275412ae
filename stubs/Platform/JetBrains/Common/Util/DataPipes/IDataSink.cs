// Stand-in for the vendor platform's data pipes: IDataSink, where values are pushed to, and which
// holds the last of them.
namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataSink<T>
  {
    void Put(T value);

    /// <summary>The last value put (the type's default before any).</summary>
    T Value { get; }
  }
}
