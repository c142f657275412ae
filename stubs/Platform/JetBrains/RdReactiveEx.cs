// Stand-in for the vendor platform's Set and WithId as the generated models and their users call them
// without importing JetBrains.Rd.Base: extensions found from every JetBrains.* namespace.
namespace JetBrains
{
  public static class RdReactiveEx
  {
    /// <summary>Sets the property's value, unless it already holds an equal one.</summary>
    public static void SetValue<T>(Collections.Viewable.IViewableProperty<T> property, T value)
    {
      if (!property.Maybe.HasValue || !Equals(property.Value, value)) property.Value = value;
    }

    /// <summary>Sets the property's value; where JetBrains.Rd.Base is imported too, its Set (on the property's interface) is the one chosen.</summary>
    public static void Set<TProperty, T>(this TProperty property, T value) where TProperty : Collections.Viewable.IViewableProperty<T> => property.Value = value;

    public static T WithId<T>(this T entity, Rd.RdId id) where T : Rd.Base.IRdBindable => Rd.Base.RdReactiveEx.WithId(entity, id);
  }
}
