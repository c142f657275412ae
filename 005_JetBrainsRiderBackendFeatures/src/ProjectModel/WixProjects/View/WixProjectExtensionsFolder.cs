/*
 * A reference container node for a WiX project. It lists the project's assembly references and
 * never lists any packages. WixProjectReferenceFolderManager uses it as the parent folder for
 * every non-project reference.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects.View
{
  public class WixProjectExtensionsFolder : ReferenceContainerMarkBase
  {
    public WixProjectExtensionsFolder([NotNull] IProject project) : base(project)
    {
    }

    public override string Name => Strings.WixProjectExtensionsFolder_Text;

    public override IEnumerable<IProjectToModuleReference> GetReferences()
    {
      // References are read for the one framework that GetSingleTargetFrameworkId returns, and no
      // other target framework is queried.
      return Project.GetAssemblyReferences(Project.GetSingleTargetFrameworkId());
    }

    public override IEnumerable<IProjectToPackageReference> GetPackages()
    {
      // Always empty, so package references never show up under this node.
      return EmptyList<IProjectToPackageReference>.Instance;
    }
  }
}
