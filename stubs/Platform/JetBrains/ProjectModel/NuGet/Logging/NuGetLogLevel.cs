<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetLogLevel: the level of a message of the IDE's NuGet log.
=======
// Stand-in for the vendor platform's NuGetLogLevel: the level of a line of the NuGet log.
>>>>>>> task-005d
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
