// Stand-in for the vendor platform's IMsBuildVersionResolver: the version of the MSBuild that the
// solution's projects are loaded with.
using System;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public interface IMsBuildVersionResolver
  {
    Version GetMsBuildVersion();
  }
}
