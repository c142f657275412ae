// Stand-in for the vendor platform's MonoRuntime: one Mono installation (its root folder and its
// `mono` executable).
using JetBrains.Util;

namespace JetBrains.Application.Platform
{
  public sealed class MonoRuntime
  {
    public MonoRuntime(VirtualFileSystemPath rootPath, VirtualFileSystemPath exePath)
    {
      RootPath = rootPath;
      ExePath = exePath;
    }

    public VirtualFileSystemPath RootPath { get; }
    public VirtualFileSystemPath ExePath { get; }
  }
}
