// Stand-in for the vendor platform's binding of a data-flow property to a property of a control's
// model: each follows the other while the lifetime lasts.
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;

namespace JetBrains.IDE.UI.Extensions.Properties
{
  public static class BePropertyBindingEx
  {
    public static void Bind<T>(this IProperty<T> property, Lifetime lifetime, IViewableProperty<T> model) => PropertyBridgeEx.Bind(property, lifetime, model);
  }
}
