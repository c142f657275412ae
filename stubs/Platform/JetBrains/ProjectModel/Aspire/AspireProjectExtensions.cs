// Stand-in for the vendor platform's test of a project of a distributed application (Aspire): an
// app host (its IsAspireHost property is true in a configuration) or a project that references
// Aspire's packages.
using System;
using System.Linq;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.Aspire
{
  public static class AspireProjectExtensions
  {
    public static bool IsAspireProject(this IProject project) =>
      project.GetRequestedProjectProperties(AspirePropertiesRequest.IsAspireHost).Any(value => string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
      || (project as ProjectImpl)?.PackageReferences.Any(package => package.StartsWith("Aspire.", StringComparison.OrdinalIgnoreCase)) == true;
  }
}
