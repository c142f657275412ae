// Stand-in for the vendor platform's RiderSolutionManager: the container of the open solution's
// components, once composed.
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.DataFlow;
using JetBrains.Application.Parts;

namespace JetBrains.RdBackend.Common.Features.ProjectModel
{
  [ShellComponent]
  public class RiderSolutionManager
  {
    public IProperty<ComponentContainer> SolutionContainerComposed { get; } = new Property<ComponentContainer>("SolutionContainerComposed");
  }
}
