// Stand-in for the vendor platform's access to components from a data context: the components of the
// container that the context names (the solution's, else the shell's).
using System.Linq;
using JetBrains.Application.Components;

namespace JetBrains.Application.DataContext
{
  public static class DataContextComponentsEx
  {
    /// <summary>The container whose components an action's context reaches.</summary>
    public static readonly DataConstant<IComponentContainer> COMPONENT_CONTAINER = new DataConstant<IComponentContainer>("ComponentContainer");

    public static T TryGetComponent<T>(this IDataContext context) where T : class =>
      context.GetData(COMPONENT_CONTAINER)?.GetComponents(typeof(T)).FirstOrDefault() as T;

    public static T GetComponent<T>(this IDataContext context) where T : class =>
      context.TryGetComponent<T>() ?? throw new System.InvalidOperationException($"The data context has no component {typeof(T).Name}");
  }
}
