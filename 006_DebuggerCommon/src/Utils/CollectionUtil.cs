namespace Debugger.Common.Utils
{
  public static class CollectionUtil
  {
    public static T[] WrapInArray<T>(this T item) => new[] { item };
  }
}
