using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace Mono.Debugging.Client
{
  public static class SessionOptionEx
  {
    /// <summary>Calls the handler each time the option turns on, with a lifetime that ends when it turns off (or the given one ends).</summary>
    public static void WhenTrue([NotNull] this IViewableProperty<bool> option, Lifetime lifetime, [NotNull] Action<Lifetime> handler) =>
      ReactiveEx.WhenTrue(option, lifetime, handler);
  }
}
