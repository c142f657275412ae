// Stand-in for the vendor platform's filter of overridden components: the components that no other
// component of the list overrides (no part here overrides another, so all of them).
using System.Collections.Generic;

namespace JetBrains.Application.Extensibility
{
  public static class ComponentOverridesEx
  {
    public static IEnumerable<T> FilterOverriddenComponents<T>(this IEnumerable<T> components) => components;
  }
}
