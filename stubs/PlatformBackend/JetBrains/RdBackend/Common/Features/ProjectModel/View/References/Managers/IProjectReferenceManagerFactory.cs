// Stand-in for the vendor platform's IProjectReferenceManagerFactory: a shell component that makes
// the manager of the reference folders of the projects it applies to.
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers
{
  public interface IProjectReferenceManagerFactory
  {
    bool IsApplicable(IProject project);
    ProjectReferenceFolderManager Create(IProject project, DependenciesFolderMark rootMark);
  }
}
