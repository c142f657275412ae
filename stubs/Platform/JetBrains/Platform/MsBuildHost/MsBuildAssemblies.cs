// Stand-in for the vendor platform's MsBuildAssemblies: the file names of the platform's MSBuild
// task and logger assemblies (each its own name here: the platform's MSBuild parts are not here).
namespace JetBrains.Platform.MsBuildHost
{
  public static class MsBuildAssemblies
  {
    public const string MsBuildTaskV17 = "MsBuildTaskV17.dll";
    public const string MsBuildTaskV15 = "MsBuildTaskV15.dll";
    public const string MsBuildTaskV4 = "MsBuildTaskV4.dll";
    public const string MsBuildEventLogger = "MsBuildEventLogger.dll";
    public const string MsBuildAutoDetectTask = "MsBuildAutoDetectTask.dll";
  }
}
