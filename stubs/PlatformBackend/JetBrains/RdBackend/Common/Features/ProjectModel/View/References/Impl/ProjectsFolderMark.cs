// Stand-in for the vendor platform's ProjectsFolderMark: the folder of a project's references to
// other projects in the IDE's project view (for a target framework, or all when none is given).
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl
{
  public sealed class ProjectsFolderMark : ReferenceContainerMarkBase
  {
    private readonly TargetFrameworkId myTargetFrameworkId;

    public ProjectsFolderMark(IProject project, TargetFrameworkId targetFrameworkId) : base(project) { myTargetFrameworkId = targetFrameworkId; }

    public override string Name => "Projects";

    public override IEnumerable<IProjectToModuleReference> GetReferences() => Project.GetProjectReferences(myTargetFrameworkId);

    public override IEnumerable<IProjectToPackageReference> GetPackages() => Enumerable.Empty<IProjectToPackageReference>();
  }
}
