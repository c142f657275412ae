// Stand-in for the performance profiler's data-context helpers: a component of its pluggable container
// (its viewer's components), through the provider that the context's container hands. No pluggable
// container is loaded here, so there is none unless its container sets it.
using JetBrains.Application.DataContext;
using JetBrains.Application.Extensibility.Pluggable.DynamicSingleton;
using JetBrains.Common.Util.Shell.Pluggable.dotTrace;

namespace JetBrains.DotTrace.Features.ShellComponents.Local
{
  public static class DotTraceDataContextEx
  {
    public static T TryGetDotTraceComponent<T>(this IDataContext context) where T : class =>
      context.TryGetComponent<PluggableComponentProvider<IDotTracePluggableContainerManager, T>>()?.Component.Value;

    public static T GetDotTraceComponent<T>(this IDataContext context) where T : class =>
      context.TryGetDotTraceComponent<T>() ?? throw new System.InvalidOperationException($"No component {typeof(T).Name} of the profiler's container");
  }
}
