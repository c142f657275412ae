// Stand-in for the vendor platform's request of the property that tells a project published ahead of time.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.Aot
{
  [ShellComponent]
  public class AotPropertiesRequest : IProjectPropertiesRequest
  {
    public const string PublishAot = "PublishAot";

    public IEnumerable<string> RequestedProperties => new[] { PublishAot };
  }
}
