// Stand-in for the vendor platform's access to the evaluated properties that shell components
// request (IProjectPropertiesRequest).
using System.Linq;

namespace JetBrains.ProjectModel.Properties
{
  public static class RequestedProjectPropertiesEx
  {
    /// <summary>The property's value when all of the project's configurations agree on it, else null.</summary>
    public static string GetUniqueRequestedProjectProperty(this IProject project, string name)
    {
      var values = project.ProjectProperties.ActiveConfigurations.Configurations
        .Select(c => c.PropertiesCollection.GetReadOnlyValueSafe(name)).Distinct().ToList();
      return values.Count == 1 ? values[0] : null;
    }

    /// <summary>The property's value when the project's configurations of the frameworks that the filter takes agree on it, else null.</summary>
    public static string GetUniqueRequestedProjectProperty(this IProject project, string name, System.Predicate<JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId> filter)
    {
      var values = project.ProjectProperties.ActiveConfigurations.Configurations.Where(c => filter(c.TargetFrameworkId))
        .Select(c => c.PropertiesCollection.GetReadOnlyValueSafe(name)).Distinct().ToList();
      return values.Count == 1 ? values[0] : null;
    }

    /// <summary>The property's values in the project's configurations that have it.</summary>
    public static System.Collections.Generic.IEnumerable<string> GetRequestedProjectProperties(this IProject project, string name) =>
      project.ProjectProperties.ActiveConfigurations.Configurations
        .Select(c => c.PropertiesCollection.GetReadOnlyValueSafe(name)).Where(value => value != null).ToList();
    /// <summary>The property's value in the project's configuration of the target framework, or null.</summary>
    public static string GetRequestedProjectProperty(this IProject project, JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId targetFrameworkId, string name) =>
      project.ProjectProperties.ActiveConfigurations.Configurations.FirstOrDefault(c => Equals(c.TargetFrameworkId, targetFrameworkId))
        ?.PropertiesCollection.GetReadOnlyValueSafe(name);
  }
}
