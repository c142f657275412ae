// Stand-in for the vendor platform's IManagedProjectBuildSettings: the build settings of a C# or VB
// project, with the platform its build targets.
namespace JetBrains.ProjectModel.Properties.DotNet
{
  public interface IManagedProjectBuildSettings : IBuildSettings
  {
    /// <summary>The project's PlatformTarget property; null where it sets none.</summary>
    string PlatformTarget { get; }
  }
}
