// Stand-in for the vendor platform's RdReactiveEx.
using JetBrains.Collections.Viewable;

namespace JetBrains.Rd.Base
{
  public static class RdReactiveEx
  {
    public static void SetValue<T>(this JetBrains.Collections.Viewable.IViewableProperty<T> property, T value) => property.Value = value;

    public static void Set<T>(this IViewableProperty<T> property, T value) => property.Value = value;

    /// <summary>Gives a value read from the wire the id it was sent with.</summary>
    public static T WithId<T>(this T entity, RdId id) where T : IRdBindable
    {
      entity.RdId = id;
      return entity;
    }
  }
}
