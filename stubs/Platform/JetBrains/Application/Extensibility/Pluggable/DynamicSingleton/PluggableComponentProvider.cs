// Stand-in for the vendor platform's PluggableComponentProvider<,>: hands a component that a pluggable
// container (managed by TContainerManager) creates when it is loaded. No pluggable container is
// loaded here, so the component stays absent (null) unless its container sets it.
using JetBrains.DataFlow;

namespace JetBrains.Application.Extensibility.Pluggable.DynamicSingleton
{
  public class PluggableComponentProvider<TContainerManager, TComponent> where TComponent : class
  {
    public IProperty<TComponent> Component { get; } = new Property<TComponent>(typeof(TComponent).Name);
  }
}
