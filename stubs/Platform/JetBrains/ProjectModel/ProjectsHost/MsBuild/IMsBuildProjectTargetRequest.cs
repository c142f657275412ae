// Stand-in for the vendor platform's IMsBuildProjectTargetRequest: a shell component that names the
// MSBuild targets whose presence the project model records for each project.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public interface IMsBuildProjectTargetRequest
  {
    IEnumerable<string> TargetNames { get; }
  }
}
