// Stand-in for the vendor platform's NewFileBuildActionProvider: a shell part that gives the build
// action of a file newly added to the projects it applies to; a file that no provider takes has
// none (None).
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.Transactions.ProjectHostActions
{
  public abstract class NewFileBuildActionProvider
  {
    public abstract bool IsApplicable(IProject project);

    public virtual BuildAction GetBuildAction(IProjectFolder parentFolder, VirtualFileSystemPath location) => BuildAction.NONE;
  }
}
