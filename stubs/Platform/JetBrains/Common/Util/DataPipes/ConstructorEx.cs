// Stand-in for the vendor platform's data pipes: a controller made from its first value.
namespace JetBrains.Common.Util.DataPipes
{
  public static class ConstructorEx
  {
    public static IDataController<T> AsDataController<T>(this T value) => DataProviders.Create(value);
  }
}
