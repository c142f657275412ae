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
    /// <summary>The name of the SDK's folder, its version as written there.</summary>
    public string FolderName => Directory.Name;
  }
}
