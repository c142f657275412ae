// Stand-in for the vendor platform's ReferenceContainerMarkBase: a folder of a project's references
// in the IDE's project view, shown by its name.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl
{
  public abstract class ReferenceContainerMarkBase : IReferenceContainerMark
  {
    protected ReferenceContainerMarkBase(IProject project) { Project = project; }

    public IProject Project { get; }
    public abstract string Name { get; }
    public abstract IEnumerable<IProjectToModuleReference> GetReferences();
    public abstract IEnumerable<IProjectToPackageReference> GetPackages();
    public override string ToString() => Name;
  }
}
