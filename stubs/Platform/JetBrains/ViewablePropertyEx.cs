// Stand-in for the vendor platform's GetValue of a viewable property, as its users call it without
// importing JetBrains.Collections.Viewable: an extension found from every JetBrains.* namespace.
namespace JetBrains
{
  public static class ViewablePropertyEx
  {
    public static T GetValue<T>(this Collections.Viewable.IViewableProperty<T> property) => property.Value;

    /// <summary>Calls the handler with each value that is not null, now and as it changes, with a lifetime that ends at the next change.</summary>
    public static void ForEachValue_NotNull<T>(this Collections.Viewable.IViewableProperty<T> property, Lifetimes.Lifetime lifetime, System.Action<Lifetimes.Lifetime, T> handler) where T : class
    {
      var values = new Lifetimes.SequentialLifetimes(lifetime);
      property.Advise(lifetime, value =>
      {
        var valueLifetime = values.Next();
        if (value != null) handler(valueLifetime, value);
      });
    }
  }
}
