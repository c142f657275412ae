// Stand-in for the vendor platform's MsBuildCustomPropertiesProvider: the global MSBuild properties
// that the solution's custom properties providers give a build (by their priority, the highest last).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.MSBuild.Extensibility
{
  [SolutionComponent]
  public class MsBuildCustomPropertiesProvider
  {
    private readonly IReadOnlyList<IMsBuildCustomPropertiesProvider> myProviders;

    public MsBuildCustomPropertiesProvider(IEnumerable<IMsBuildCustomPropertiesProvider> providers)
    {
      myProviders = providers.OrderBy(provider => provider.Priority).ToList();
    }

    public void AddCustomProperties(IDictionary<string, string> properties)
    {
      foreach (var provider in myProviders)
        foreach (var property in provider.GetGlobalProperties(new List<TargetFrameworkId>()) ?? provider.GetGlobalProperties() ?? new Dictionary<string, string>())
          properties[property.Key] = property.Value;
    }
  }
}
