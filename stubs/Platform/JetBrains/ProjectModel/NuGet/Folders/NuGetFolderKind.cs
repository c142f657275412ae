// Stand-in for the vendor platform's NuGetFolderKind: what a NuGet folder holds.
namespace JetBrains.ProjectModel.NuGet.Folders
{
  public enum NuGetFolderKind
  {
    Config,
    GlobalPackages,
    HttpCache,
    PluginsCache,
    Temp,
    SolutionPackages,
    FallbackPackageFolder,
    NuGetFallbackFolder,
    ReferenceAssembly,
    GlobalJsonFallbackFolder
  }
}
