// Stand-in for the vendor platform's As helper: a value as the type it is known to have.

namespace JetBrains.Util
{
  public static class ObjectAsEx
  {
    public static T As<T>(this object value) where T : class => (T)value;
  }
}
