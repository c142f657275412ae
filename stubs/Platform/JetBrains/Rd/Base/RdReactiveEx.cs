// Stand-in for the vendor platform's RdReactiveEx.
using JetBrains.Collections.Viewable;

namespace JetBrains.Rd.Base
{
  public static class RdReactiveEx
  {
    /// <summary>Gives a value read from the wire the id it was sent with.</summary>
    public static void Set<T>(this IViewableProperty<T> property, T value) => property.Value = value;

    public static void SetValue<T>(this IViewableProperty<T> property, T value) => property.Value = value;

    public static T WithId<T>(this T entity, RdId id) where T : IRdBindable
    {
      entity.RdId = id;
      return entity;
    }
  }
}
