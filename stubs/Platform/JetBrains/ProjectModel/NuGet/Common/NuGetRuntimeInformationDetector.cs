// Stand-in for the vendor platform's NuGetRuntimeInformationDetector: the .NET toolset that the NuGet
// support restores and reads packages with.
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.ProjectModel.NuGet.Common
{
  public abstract class NuGetRuntimeInformationDetector
  {
    public abstract DotNetCoreToolset GetDotNetCoreToolset();
  }
}
