// Stand-in for the vendor platform's .NET installation found on disk.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.platforms
{
  public sealed class DotNetCoreCli : IDotNetCoreCli
  {
    public DotNetCoreCli(VirtualFileSystemPath exePath, IReadOnlyList<DotNetCoreSdk> sdks)
    {
      ExePath = exePath;
      Sdks = sdks;
    }

    public VirtualFileSystemPath ExePath { get; }
    public IReadOnlyList<DotNetCoreSdk> Sdks { get; }
    public VirtualFileSystemPath InstallationFolder => ExePath.Parent;
    public VirtualFileSystemPath GetSdkDirectory(DotNetCoreSdk sdk) => sdk.Directory;
    public VirtualFileSystemPath SdkRootFolder => ExePath.Parent / "sdk";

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
