// Stand-in for the vendor platform's RuntimePlatform: an installed runtime of .NET, in the folder of its installation.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Platforms
{
  public sealed class RuntimePlatform
  {
    public RuntimePlatform(VirtualFileSystemPath rootFolder, Version version)
    {
      RootFolder = rootFolder;
      Version = version;
    }

    /// <summary>The folder of the installation (where the dotnet host is).</summary>
    public VirtualFileSystemPath RootFolder { get; }
    public Version Version { get; }
    /// <summary>The runtimes found are those of .NET (Core).</summary>
    public JetBrains.Application.platforms.FrameworkIdentifier FrameworkIdentifier => JetBrains.Application.platforms.FrameworkIdentifier.NetCoreApp;
    public RuntimeVersion RuntimeVersion => new RuntimeVersion(Version);
  }
}
