// Stand-in for the vendor platform's binding of a data-flow property to a protocol's property: each
// follows the other (as PropertyBridgeEx.Bind does).
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;

namespace JetBrains.Platform.RdFramework.Impl
{
  public static class RdPropertyBindEx
  {
    public static void Bind<T>(this IProperty<T> property, Lifetime lifetime, IViewableProperty<T> model) => PropertyBridgeEx.Bind(property, lifetime, model);
  }
}
