// Stand-in for the vendor platform's ComponentContainerEx: typed lookups on any component
// container.
using System.Linq;

namespace JetBrains.Application.Components
{
  public static class ComponentContainerEx
  {
    public static T GetComponent<T>(this IComponentContainer container) => (T)container.GetComponent(typeof(T));

    /// <summary>All the components of the type.</summary>
    public static System.Collections.Generic.IEnumerable<T> GetComponents<T>(this IComponentContainer container) =>
      container.GetComponents(typeof(T)).OfType<T>();

    /// <summary>The one component of the type, or null where there is none.</summary>
    public static T TryGetComponent<T>(this IComponentContainer container) where T : class =>
      container.GetComponents(typeof(T)).OfType<T>().FirstOrDefault();
  }
}
