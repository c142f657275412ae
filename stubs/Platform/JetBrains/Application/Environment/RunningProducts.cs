// Stand-in for the vendor platform's RunningProducts: the products that the host runs; its shell's
// container, once composed (the host sets it when the shell's components are made).
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;

namespace JetBrains.Application.Environment
{
  public class RunningProducts
  {
    public IViewableProperty<IComponentContainer> ShellContainerComposed { get; } = new ViewableProperty<IComponentContainer>(null);
  }
}
