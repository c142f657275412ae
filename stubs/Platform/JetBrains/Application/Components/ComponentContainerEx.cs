// Stand-in for the vendor platform's ComponentContainerEx: typed access to a container's components.
using System.Linq;

namespace JetBrains.Application.Components
{
  public static class ComponentContainerEx
  {
    /// <summary>The component of the type, or null when the container has none.</summary>
    public static T TryGetComponent<T>(this IComponentContainer container) where T : class =>
      container.GetComponents(typeof(T)).FirstOrDefault() as T;
  }
}
