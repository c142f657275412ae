// Stand-in for the vendor platform's IReloadProjectOnChangePolicy: a shell component that tells
// whether a change of a project item's file on disk makes its project be reloaded.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Editing
{
  public interface IReloadProjectOnChangePolicy
  {
    bool ShouldReload(IProjectItem projectItem);
  }
}
