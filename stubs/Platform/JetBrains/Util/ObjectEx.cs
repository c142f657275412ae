// Stand-in for the vendor platform's casts of any object.
namespace JetBrains.Util
{
  public static class ObjectEx
  {
    /// <summary>The object as a T, null if it is none.</summary>
    public static T As<T>(this object value) where T : class => value as T;
  }
}
