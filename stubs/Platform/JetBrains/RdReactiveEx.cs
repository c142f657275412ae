// Stand-in for the vendor platform's WithId as the generated models call it without importing
// JetBrains.Rd.Base: the same extension, found from every JetBrains.* namespace.
namespace JetBrains
{
  public static class RdReactiveEx
  {
    /// <summary>Sets the property's value, unless it already holds an equal one.</summary>
    public static void SetValue<T>(Collections.Viewable.IViewableProperty<T> property, T value)
    {
      if (!property.Maybe.HasValue || !Equals(property.Value, value)) property.Value = value;
    }

    public static T WithId<T>(this T entity, Rd.RdId id) where T : Rd.Base.IRdBindable => Rd.Base.RdReactiveEx.WithId(entity, id);
  }
}
