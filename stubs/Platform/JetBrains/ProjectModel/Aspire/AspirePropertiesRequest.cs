// Stand-in for the vendor platform's request of the property that tells an app host of a distributed application.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.Aspire
{
  [ShellComponent]
  public class AspirePropertiesRequest : IProjectPropertiesRequest
  {
    public const string IsAspireHost = "IsAspireHost";

    public IEnumerable<string> RequestedProperties => new[] { IsAspireHost };
  }
}
