// Stand-in for the vendor platform's NuGetLogLevel: the level of a message of the IDE's NuGet log.
namespace JetBrains.ProjectModel.NuGet.Logging
{
  public enum NuGetLogLevel
  {
    Debug,
    Verbose,
    Information,
    Minimal,
    Warning,
    Error
  }
}
