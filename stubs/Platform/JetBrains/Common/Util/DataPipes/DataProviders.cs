// Stand-in for the vendor platform's DataProviders: makes data pipes.
namespace JetBrains.Common.Util.DataPipes
{
  public static class DataProviders
  {
    public static DataProvider<T> Create<T>(T value) => new DataProvider<T> { Value = value };
  }
}
