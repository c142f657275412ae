/*
 * Reports the technology label "Azure Service Fabric" for a project that carries the Service
 * Fabric project flavour, and nothing for any other project, so a project gets at most one label
 * from here.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Flavours;
using JetBrains.IDE.UsageStatistics;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ServiceFabric
{
  [ShellComponent]
  public class ServiceFabricProjectTechnologyProvider : IProjectTechnologyProvider
  {
    public IEnumerable<string> GetProjectTechnology(IProject project)
    {
      if (project.HasFlavour<ServiceFabricProjectFlavor>())
        yield return "Azure Service Fabric";
    }
  }
}
