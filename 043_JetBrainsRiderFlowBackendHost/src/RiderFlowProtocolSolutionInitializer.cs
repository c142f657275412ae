/*
 * Solution-instance component with no state or behaviour; its only effect comes from declaring
 * IHideImplementation of ProtocolSolutionInitializer.
 */
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionInstanceComponent]
  public class RiderFlowProtocolSolutionInitializer : IHideImplementation <ProtocolSolutionInitializer >
  {
    public RiderFlowProtocolSolutionInitializer()
    {
    }
  }
}
