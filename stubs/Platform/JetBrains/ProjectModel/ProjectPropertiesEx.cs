// Stand-in for the vendor platform's ProjectPropertiesEx: a project's configuration of a given kind.
using JetBrains.ProjectModel.Properties;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class ProjectPropertiesEx
  {
    public static T TryGetConfiguration<T>(this IProjectProperties properties, TargetFrameworkId targetFrameworkId) where T : class, IProjectConfiguration =>
      properties.ActiveConfigurations.TryGetConfiguration(targetFrameworkId) as T;
  }
}
