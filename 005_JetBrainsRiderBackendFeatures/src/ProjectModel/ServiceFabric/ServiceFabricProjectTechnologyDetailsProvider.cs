/*
 * Reports Azure Service Fabric as a program-framework technology detail for the chat-context
 * services when a project has the Service Fabric flavour. A project without that flavour yields
 * nothing.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Flavours;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ServiceFabric
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class ServiceFabricProjectTechnologyDetailsProvider : IProjectTechnologyDetailsProvider
  {
    public IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project)
    {
      if (project.HasFlavour<ServiceFabricProjectFlavor>())
        yield return new TechnologyDetails("Azure Service Fabric",
          TechnologyDetails.TechnologyType.ProgramFramework);
    }
  }
}
