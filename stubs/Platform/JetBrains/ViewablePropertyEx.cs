// Stand-in for the vendor platform's GetValue of a viewable property, as its users call it without
// importing JetBrains.Collections.Viewable: an extension found from every JetBrains.* namespace.
namespace JetBrains
{
  public static class ViewablePropertyEx
  {
    public static T GetValue<T>(this Collections.Viewable.IViewableProperty<T> property) => property.Value;
  }
}
