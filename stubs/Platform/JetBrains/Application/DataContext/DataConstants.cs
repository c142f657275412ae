// Stand-in for the vendor platform's DataConstants: the data every context of the IDE holds, the
// container of the components it was invoked under (the solution's, or else the shell's).
using JetBrains.Application.Components;

namespace JetBrains.Application.DataContext
{
  public static class DataConstants
  {
    public static readonly DataConstant<IComponentContainer> COMPONENT_CONTAINER = new DataConstant<IComponentContainer>("COMPONENT_CONTAINER");
  }
}
