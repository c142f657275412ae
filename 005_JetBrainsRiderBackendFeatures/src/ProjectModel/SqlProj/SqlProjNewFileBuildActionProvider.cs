/*
 * Picks the build action for new files added to SQL projects: a file ending in .sql gets BUILD,
 * and any other file gets whatever the base provider returns.
 */
using JetBrains.Application;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.SqlProj
{
  [ShellFeaturePart]
  public class SqlProjNewFileBuildActionProvider : NewFileBuildActionProvider
  {
    public override bool IsApplicable(IProject project)
    {
      return project.IsSqlProject();
    }

    /// <summary>
    /// Example: Tables/Users.sql matches, and because the comparison follows the platform's path
    /// rules, Users.SQL also matches where paths are case-insensitive; readme.txt falls through to
    /// the base call.
    /// </summary>
    public override BuildAction GetBuildAction(IProjectFolder parentFolder, VirtualFileSystemPath location)
    {
      // .sql files need build action .Build to be included in the compile project items
      if (location.ExtensionNoDot.Equals("sql", FileSystemDefinition.PathStringComparison))
        return BuildAction.BUILD;

      return base.GetBuildAction(parentFolder, location);
    }
  }
}
