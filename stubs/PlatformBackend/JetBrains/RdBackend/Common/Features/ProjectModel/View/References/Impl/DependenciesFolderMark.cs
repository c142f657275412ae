// Stand-in for the vendor platform's DependenciesFolderMark: the root folder of a project's
// references and packages in the IDE's project view.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl
{
  public sealed class DependenciesFolderMark : ReferenceContainerMarkBase
  {
    public DependenciesFolderMark(IProject project) : base(project) { }

    public override string Name => "Dependencies";

    public override IEnumerable<IProjectToModuleReference> GetReferences() =>
      Project.TargetFrameworkIds.SelectMany(framework => Project.GetAssemblyReferences(framework).Cast<IProjectToModuleReference>().Concat(Project.GetProjectReferences(framework)));

    public override IEnumerable<IProjectToPackageReference> GetPackages() => Project.GetAllPackagesReferences();
  }
}
