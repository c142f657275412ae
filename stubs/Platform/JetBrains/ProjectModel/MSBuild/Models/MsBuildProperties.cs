// Stand-in for the vendor platform's MsBuildProperties: the MSBuild properties that a build passes
// to a project, global ones and those of each of its target frameworks.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.MSBuild.Models
{
  public sealed class MsBuildProperties
  {
    private MsBuildProperties(IReadOnlyDictionary<string, string> globalProperties, MsBuildPropertiesPerTargetFramework perTargetFramework)
    {
      GlobalProperties = globalProperties;
      PerTargetFramework = perTargetFramework;
    }

    public IReadOnlyDictionary<string, string> GlobalProperties { get; }
    public MsBuildPropertiesPerTargetFramework PerTargetFramework { get; }

    public static MsBuildProperties Create(IReadOnlyDictionary<string, string> globalProperties, MsBuildPropertiesPerTargetFramework perTargetFramework) =>
      new MsBuildProperties(globalProperties, perTargetFramework);
  }
}
