// Stand-in for the vendor platform's .NET installation found on disk.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Application.platforms
{
  public sealed class DotNetCoreCli : IDotNetCoreCli
  {
    public DotNetCoreCli(VirtualFileSystemPath exePath, IReadOnlyList<DotNetCoreSdk> sdks)
    {
      ExePath = exePath;
      Sdks = sdks;
      Runtimes = ReadRuntimes(exePath.Parent / "shared", exePath.InteractionContext);
    }

    /// <summary>
    /// The toolset of the .NET installation in the folder (its `dotnet` executable with its newest
    /// SDK), or null where the folder holds none.
    /// </summary>
    public static DotNetCoreToolset Create(VirtualFileSystemPath folder)
    {
      var exe = folder / (System.OperatingSystem.IsWindows() ? "dotnet.exe" : "dotnet");
      var cli = DotNetCoreInstallationsDetector.ReadInstallation(exe.FullPath, exe.InteractionContext);
      return cli == null ? null : new DotNetCoreToolset(cli, cli.Sdks.LastOrDefault());
    }

    private static IReadOnlyList<DotNetCoreRuntimeGroup> ReadRuntimes(VirtualFileSystemPath shared, IInteractionContext context)
    {
      if (!Directory.Exists(shared.FullPath)) return new List<DotNetCoreRuntimeGroup>();
      return Directory.GetDirectories(shared.FullPath).OrderBy(d => d, System.StringComparer.Ordinal)
        .Select(group => new DotNetCoreRuntimeGroup(Path.GetFileName(group), Directory.GetDirectories(group)
          .Select(d => (dir: d, ok: NuGetVersion.TryParse(Path.GetFileName(d), out var version), version))
          .Where(x => x.ok).OrderBy(x => x.version)
          .Select(x => new DotNetCoreRuntime(Path.GetFileName(group), x.version, VirtualFileSystemPath.Parse(x.dir, context)))
          .ToList()))
        .ToList();
    }

    public VirtualFileSystemPath ExePath { get; }
    public IReadOnlyList<DotNetCoreSdk> Sdks { get; }
    public VirtualFileSystemPath InstallationFolder => ExePath.Parent;
    public VirtualFileSystemPath GetSdkDirectory(DotNetCoreSdk sdk) => sdk.Directory;
    public VirtualFileSystemPath SdkRootFolder => ExePath.Parent / "sdk";
    public IReadOnlyList<DotNetCoreRuntimeGroup> Runtimes { get; }

    public System.Diagnostics.Process CreateProcess(string command, IEnumerable<string> arguments, VirtualFileSystemPath workingDirectory, bool redirectOutput) =>
      new System.Diagnostics.Process
      {
        StartInfo = new System.Diagnostics.ProcessStartInfo(ExePath.FullPath, command + " " + string.Join(" ", arguments))
        {
          WorkingDirectory = workingDirectory.FullPath,
          UseShellExecute = false,
          RedirectStandardOutput = redirectOutput,
          RedirectStandardError = redirectOutput
        }
      };
  }
}
