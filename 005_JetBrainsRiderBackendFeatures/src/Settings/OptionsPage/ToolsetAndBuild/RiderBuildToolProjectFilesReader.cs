/*
 * Reads the project paths for build tool options.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.ToolsetAndBuild
{
  [ShellComponent]
  public class RiderBuildToolProjectFilesReader : BuildToolProjectFilesReader
  {
    // for slns obtain projects from .sln instead of file walking
    public override IReadOnlyCollection<VirtualFileSystemPath> GetProjectPaths(ISolution solution)
    {
      // Without a solution mark, the base reader's lookup is used. Otherwise the project locations
      // come from the mark.
      var solutionMark = solution.GetSolutionMark();
      if (solutionMark == null)
        return base.GetProjectPaths(solution);
      return solutionMark.GetProjectLocations();
    }
  }
}
