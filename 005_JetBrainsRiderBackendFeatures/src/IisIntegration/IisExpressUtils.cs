/*
 * Finds the project mark that the solution's structure container records for a project file
 * location. A string overload parses the path first. Both return null when no project is
 * registered at that location, and take the first mark when several are.
 */
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.IisIntegration
{
  public static class IisExpressUtils
  {
    [CanBeNull]
    public static IProjectMark GetProjectMark(ISolution solution, VirtualFileSystemPath projectFilePath)
    {
      var solutionStructureContainer = solution.ProjectsHostContainer().GetComponent<ISolutionStructureContainer>();
      var projectMark = solutionStructureContainer.GetProjectsByLocation(projectFilePath).FirstOrDefault();
      return projectMark;
    }

    [CanBeNull]
    public static IProjectMark GetProjectMark(ISolution solution, string projectFilePath)
    {
      // The string is parsed as a local path and then handed to the overload above.
      return GetProjectMark(solution, projectFilePath.ParseVirtualPathSafe(InteractionContext.Local));
    }
  }
}
