// Stand-in for the vendor platform's entry of a local .NET tool: a tool of the solution's tool
// manifest, by its version as written there, and its restored executable (null until restored).
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.DotNetTools
{
  public sealed class LocalToolCacheEntry
  {
    public LocalToolCacheEntry(string packageId, string version, VirtualFileSystemPath pathToExecutable)
    {
      PackageId = packageId;
      Version = version;
      PathToExecutable = pathToExecutable;
    }

    public string PackageId { get; }
    public string Version { get; }
    public VirtualFileSystemPath PathToExecutable { get; }
  }
}
