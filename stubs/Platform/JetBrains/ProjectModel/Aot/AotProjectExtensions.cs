// Stand-in for the vendor platform's test of a project published ahead of time (native AOT): one
// whose PublishAot property is true in a configuration.
using System;
using System.Linq;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.Aot
{
  public static class AotProjectExtensions
  {
    public static bool IsAotProject(this IProject project) =>
      project.GetRequestedProjectProperties(AotPropertiesRequest.PublishAot).Any(value => string.Equals(value, "true", StringComparison.OrdinalIgnoreCase));
  }
}
