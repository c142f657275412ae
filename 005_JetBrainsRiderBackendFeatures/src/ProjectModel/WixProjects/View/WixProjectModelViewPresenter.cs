/*
 * Registers how WixProjectExtensionsFolder nodes are shown in the project view. Each node is
 * described as a dependency folder of type AnalyzersFolder, titled with the node's Name and
 * carrying no location.
 */
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects.View
{
  [SolutionInstanceComponent]
  public class WixProjectModelViewPresenter
  {
    public WixProjectModelViewPresenter(ProjectModelViewHost host)
    {
      host.Present<WixProjectExtensionsFolder>(
        x => new RdDependencyFolderDescriptor(RdDependencyFolderDescriptorType.AnalyzersFolder, x.Name, new RdNullLocation()));
    }
  }
}
