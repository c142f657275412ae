// Stand-in for the vendor platform's handling of the IDE's project model commands. A rename command
// of the model names no items here, so handling one renames nothing.
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View
{
  public static class ProjectModelTaskHandlerHelper
  {
    public static void HandleRenameCommand(ISolution solution, RdRenameItemsCommand command, IProgressIndicator progressIndicator, bool refactor) { }
  }
}
