// Stand-in for the vendor platform's NuGetLogContext: which part of the IDE's NuGet support wrote a
// message.
namespace JetBrains.ProjectModel.NuGet.Logging
{
  public enum NuGetLogContext
  {
    Common,
    NativeLog,
    Restore,
    Nuget,
    PackageConsole
  }
}
