// Stand-in for the vendor platform's DotNetCoreRuntime: one shared runtime of a .NET installation
// (a version folder under `shared/<runtime name>`).
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Application.platforms
{
  public sealed class DotNetCoreRuntime
  {
    public DotNetCoreRuntime(string name, NuGetVersion version, VirtualFileSystemPath directory)
    {
      Name = name;
      Version = version;
      Directory = directory;
    }

    public string Name { get; }
    public NuGetVersion Version { get; }
    public VirtualFileSystemPath Directory { get; }

    public override string ToString() => Name + " " + Version;

    /// <summary>The names of the shared runtimes that the .NET installers lay down.</summary>
    public static class WellKnownRuntimeName
    {
      public const string NetCoreApp = "Microsoft.NETCore.App";
      public const string AspNetCoreApp = "Microsoft.AspNetCore.App";
      public const string WindowsDesktopApp = "Microsoft.WindowsDesktop.App";
    }
  }
}
