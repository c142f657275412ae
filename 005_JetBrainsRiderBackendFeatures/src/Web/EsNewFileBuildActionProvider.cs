/*
 * Gives every new file added to an .esproj project the SCRIPT build action, whatever its folder or
 * location.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Web
{
    [ShellComponent]
    public class EsNewFileBuildActionProvider : NewFileBuildActionProvider
    {
        public override bool IsApplicable(IProject project)
        {
            // The extension is compared without its dot, using the file system's path comparison,
            // so case handling follows the platform.
            return string.Equals(project.ProjectFileLocation.ExtensionNoDot, "esproj", FileSystemDefinition.PathStringComparison);
        }

        public override BuildAction GetBuildAction(IProjectFolder parentFolder, VirtualFileSystemPath location)
        {
            return BuildAction.SCRIPT;
        }
    }
}
