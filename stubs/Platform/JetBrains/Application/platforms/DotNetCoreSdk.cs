// Stand-in for the vendor platform's DotNetCoreSdk: one SDK folder of a .NET installation.
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Application.platforms
{
  public sealed class DotNetCoreSdk
  {
    public DotNetCoreSdk(NuGetVersion version, VirtualFileSystemPath directory)
    {
      Version = version;
      Directory = directory;
    }

    public NuGetVersion Version { get; }
    public VirtualFileSystemPath Directory { get; }
  }
}
