// Stand-in for the vendor platform's IProjectCapabilityRequest: a shell component that names the
// project capabilities it asks about (the project model reads all of MSBuild's ProjectCapability items).
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public interface IProjectCapabilityRequest
  {
    IEnumerable<string> RequestedCapabilities { get; }
  }
}
