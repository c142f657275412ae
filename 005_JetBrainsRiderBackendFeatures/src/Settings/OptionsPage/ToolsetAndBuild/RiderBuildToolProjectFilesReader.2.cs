/*
 * Gets the project file paths for the build tool from the solution mark when the solution has one,
 * and otherwise falls back to the base lookup.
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
    public override IReadOnlyCollection<VirtualFileSystemPath> GetProjectPaths(ISolution solution)
    {
      var solutionMark = solution.GetSolutionMark();
      // With no solution mark, the base class's way of finding project paths is used instead.
      if (solutionMark == null) return base.GetProjectPaths(solution);
      return solutionMark.GetProjectLocations();
    }
  }
}
