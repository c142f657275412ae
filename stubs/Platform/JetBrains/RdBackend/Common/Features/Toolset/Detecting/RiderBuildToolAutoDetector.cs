// Stand-in for the vendor platform's choice of the MSBuild that builds a solution: one launched by the
// .NET host where no project targets the classic .NET Framework, else one that is not.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Platform.MsBuildHost.Autodetect.Advanced;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Toolset.Detecting
{
  [ShellComponent]
  public class RiderBuildToolAutoDetector
  {
    public IBuildTool Select(VirtualFileSystemPath solutionFile, IEnumerable<VirtualFileSystemPath> projectFiles,
      IEnumerable<IBuildTool> buildTools, out IReadOnlyList<BuildToolProjectInfo> projectInfos)
    {
      projectInfos = projectFiles.Select(BuildToolProjectInfo.TryRead).Where(info => info != null).ToList();
      var useDotNetCore = projectInfos.All(info => !info.TargetsClassicFramework);
      return buildTools.Where(tool => (tool as BuildToolBase)?.UseDotNetCoreForLaunch == useDotNetCore)
        .OrderByDescending(tool => tool.Priority).FirstOrDefault();
    }
  }
}
