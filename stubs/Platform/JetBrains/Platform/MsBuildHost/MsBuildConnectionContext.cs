// Stand-in for the vendor platform's MsBuildConnectionContext: what an MSBuild worker is started for.
namespace JetBrains.Platform.MsBuildHost
{
  public sealed class MsBuildConnectionContext
  {
  }
}
