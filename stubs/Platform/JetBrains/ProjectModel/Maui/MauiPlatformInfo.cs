// Stand-in for the vendor platform's MauiPlatformInfo: a target platform of a MAUI project, by the
// platform identifier of its target framework.
namespace JetBrains.ProjectModel.Maui
{
  public sealed class MauiPlatformInfo
  {
    public MauiPlatformInfo(string identity) { Identity = identity; }

    public string Identity { get; }
  }
}
