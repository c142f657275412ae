// Stand-in for the vendor platform's output directories of a project (what its project view's
// actions clean or delete).
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Actions
{
  public static class ProjectOutputDirectoriesEx
  {
    /// <summary>The folders of the project's output files, one for each of its target frameworks.</summary>
    public static IEnumerable<VirtualFileSystemPath> GetOutputDirectories(this IProject project) =>
      project.TargetFrameworkIds.Select(framework => project.GetOutputFilePath(framework).Directory).Distinct();
  }
}
