// Stand-in for the vendor platform's ManagedProjectBuildSettings: the build settings of a C# or VB project.
namespace JetBrains.ProjectModel.Properties.Managed
{
  public sealed class ManagedProjectBuildSettings : DotNet.IManagedProjectBuildSettings
  {
    public ManagedProjectBuildSettings(string platformTarget) => PlatformTarget = platformTarget;

    public string PlatformTarget { get; }
  }
}
