// Stand-in for the vendor platform's MsBuildPropertiesPerTargetFramework: the MSBuild properties
// that a build passes to a project for one of its target frameworks only.
using System.Collections.Generic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.MSBuild.Models
{
  public sealed class MsBuildPropertiesPerTargetFramework
  {
    public MsBuildPropertiesPerTargetFramework(IReadOnlyDictionary<TargetFrameworkId, IReadOnlyDictionary<string, string>> properties)
    {
      Properties = properties;
    }

    public IReadOnlyDictionary<TargetFrameworkId, IReadOnlyDictionary<string, string>> Properties { get; }
  }
}
