// Stand-in for the vendor platform's IProjectConfiguration: a project's configuration for one
// target framework.
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectConfiguration
  {
    TargetFrameworkId TargetFrameworkId { get; }
    IPropertiesCollection PropertiesCollection { get; }
    /// <summary>The name of the configuration (its MSBuild `Configuration`).</summary>
    string Name => PropertiesCollection.GetReadOnlyValueSafe("Configuration") ?? "";
  }
}
