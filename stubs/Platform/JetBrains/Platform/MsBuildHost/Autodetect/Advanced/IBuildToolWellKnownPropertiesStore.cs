// Stand-in for the vendor platform's IBuildToolWellKnownPropertiesStore: the well-known MSBuild
// properties (such as TargetFrameworkRootPath) that a build tool reports, per build tool.
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.Platform.MsBuildHost.Autodetect.Advanced
{
  public interface IBuildToolWellKnownPropertiesStore
  {
    BuildToolWellKnownProperties Get(IBuildTool buildTool);
  }
}
