// Stand-in for the vendor platform's PropertyBinding: properties computed from others while a lifetime lasts.
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyBinding
  {
    /// <summary>A property that is true while all the given ones are.</summary>
    public static IViewableProperty<bool> CreateAnd(Lifetime lifetime, params IViewableProperty<bool>[] properties)
    {
      var result = new ViewableProperty<bool>(properties.All(p => p.Value));
      foreach (var property in properties)
        property.Change.Advise(lifetime, _ => result.Value = properties.All(p => p.Value));
      return result;
    }
  }
}
