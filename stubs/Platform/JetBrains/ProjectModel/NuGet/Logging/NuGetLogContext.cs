<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetLogContext: which part of the IDE's NuGet support wrote a
// message.
=======
// Stand-in for the vendor platform's NuGetLogContext: what wrote a line of the NuGet log.
>>>>>>> task-005d
namespace JetBrains.ProjectModel.NuGet.Logging
{
  public enum NuGetLogContext
  {
<<<<<<< HEAD
    Common,
    NativeLog,
    Restore
=======
    Nuget,
    Restore,
    PackageConsole
>>>>>>> task-005d
  }
}
