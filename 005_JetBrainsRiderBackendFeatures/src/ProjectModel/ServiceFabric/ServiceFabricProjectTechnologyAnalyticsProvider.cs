/*
 * Adds the label "Azure Service Fabric" to the project technology usage statistics for any project
 * with the Service Fabric flavour. Other projects yield an empty sequence.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.IDE.UsageStatistics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Flavours;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ServiceFabric
{
  [ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class
    ServiceFabricProjectTechnologyAnalyticsProvider : IProjectTechnologyAnalyticsProvider
  {
    public IEnumerable<string> GetProjectTechnology(IProject project)
    {
      if (project.HasFlavour<ServiceFabricProjectFlavor>())
        yield return "Azure Service Fabric";
    }
  }
}
