/*
 * Decides whether a project gets a dependencies folder, declining only when the project file's
 * extension is dcproj.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Docker;

[ShellComponent]
public class DockerComposeDependenciesPolicy : DependenciesFolderProvider.IPolicy
{
    public bool SupportDependencies(IProject project)
    {
        // Only assume not supported when you know it's not supported.
        var projectFile = project.ProjectFile;
        // A missing project file counts as supported; the extension check follows the platform's
        // path comparison, so "App.DCPROJ" also opts out where paths are case-insensitive.
        return projectFile == null || !projectFile.Location.ExtensionNoDot.Equals("dcproj", FileSystemDefinition.PathStringComparison);
    }
}
