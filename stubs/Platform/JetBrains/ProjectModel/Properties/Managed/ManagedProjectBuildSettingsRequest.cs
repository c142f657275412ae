// Stand-in for the vendor platform's request of the property that a managed project's build
// settings read (the platform its build targets).
using System.Collections.Generic;
using JetBrains.Application;

namespace JetBrains.ProjectModel.Properties.Managed
{
  [ShellComponent]
  public class ManagedProjectBuildSettingsRequest : IProjectPropertiesRequest
  {
    public const string PlatformTarget = "PlatformTarget";

    public IEnumerable<string> RequestedProperties => new[] { PlatformTarget };
  }
}
