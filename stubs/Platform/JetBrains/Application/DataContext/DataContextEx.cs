// Stand-in for the vendor platform's data-context helpers: components through the context's
// component container.
using JetBrains.Application.Components;

namespace JetBrains.Application.DataContext
{
  public static class DataContextEx
  {
    /// <summary>The component of the context's container, or null where there is no container or no such component.</summary>
    /// <summary>The context, kept for the lifetime (the stand-in's contexts hold their data anyway).</summary>
    public static IDataContext Prolongate(this IDataContext context, JetBrains.Lifetimes.Lifetime lifetime) => context;

    public static T TryGetComponent<T>(this IDataContext context) where T : class =>
      context.GetData(DataConstants.COMPONENT_CONTAINER)?.TryGetComponent<T>();

    /// <summary>The component of the context's container; fails where there is none.</summary>
    public static T GetComponent<T>(this IDataContext context) where T : class =>
      context.TryGetComponent<T>() ?? throw new System.InvalidOperationException($"No component {typeof(T).Name} in the data context");
  }
}
