// Stand-in for the vendor platform's IReferenceContainerMark: a folder of the IDE's project view
// that holds references of a project.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References
{
  public interface IReferenceContainerMark
  {
    IProject Project { get; }
    string Name { get; }
    IEnumerable<IProjectToModuleReference> GetReferences();
    IEnumerable<IProjectToPackageReference> GetPackages();
  }
}
