// Stand-in for the vendor platform's entry of a global .NET tool: one installed version of it.
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.DotNetTools
{
  public sealed class GlobalToolCacheEntry
  {
    public GlobalToolCacheEntry(string packageId, NuGetVersion version)
    {
      PackageId = packageId;
      Version = version;
    }

    public string PackageId { get; }
    public NuGetVersion Version { get; }
  }
}
