/*
 * Arranges a WiX project's references in the dependencies tree. Project-to-project references go
 * below the root under a Projects folder, and every other module reference goes below the root
 * under the WiX extensions folder. The nested Factory creates this manager only for projects with
 * the wixproj extension. Framework-specific folder marks are not supported, and a project update
 * triggers no work here.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects.View
{
  public class WixProjectReferenceFolderManager : ProjectReferenceFolderManager
  {
    [NotNull]
    private readonly IReferenceContainerMark myExtensionsFolder;
    [NotNull]
    private readonly IReferenceContainerMark myProjectsFolder;

    public WixProjectReferenceFolderManager([NotNull] IProject project, [NotNull] DependenciesFolderMark rootMark) : base(project, rootMark)
    {
      // Both folder marks are created once per manager and reused, so every reference of one kind
      // maps to the same node instance.
      myExtensionsFolder = new WixProjectExtensionsFolder(project);
      myProjectsFolder = new ProjectsFolderMark(project, null);
    }

    public override void OnUpdateProject()
    {
    }

    public override T GetFolderMark<T>(TargetFrameworkId targetFrameworkId)
    {
      // Always throws, so callers cannot request per-framework folders for WiX projects.
      throw new System.NotSupportedException();
    }

    /// <summary>
    /// Yields the node chain from the top down, root first. For example, a project reference yields
    /// RootMark and then the Projects folder, while an assembly reference yields RootMark and then
    /// the extensions folder.
    /// </summary>
    protected override IEnumerable<IReferenceContainerMark> GetParents(IProjectToModuleReference reference)
    {
      if (reference is IProjectToProjectReference)
      {
        yield return RootMark;
        yield return myProjectsFolder;
        yield break;
      }
      yield return RootMark;
      yield return myExtensionsFolder;
    }

    [ShellComponent]
    public class Factory : IProjectReferenceManagerFactory
    {
      public bool IsApplicable(IProject project)
      {
        return project.IsWixProject();
      }

      public ProjectReferenceFolderManager Create(IProject project, DependenciesFolderMark rootMark)
      {
        return new WixProjectReferenceFolderManager(project, rootMark);
      }
    }
  }
}
