// Stand-in for the vendor platform's IPolicy of the project view's Dependencies folder: whether a
// project shows its dependencies there.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders.DependenciesFolderProvider
{
  public interface IPolicy
  {
    bool SupportDependencies(IProject project);
  }
}
