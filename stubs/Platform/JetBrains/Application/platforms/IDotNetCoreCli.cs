// Stand-in for the vendor platform's IDotNetCoreCli: one installation of the .NET command-line
// host (the `dotnet` executable) with the SDKs installed beside it.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.platforms
{
  public interface IDotNetCoreCli
  {
    VirtualFileSystemPath ExePath { get; }
    IReadOnlyList<DotNetCoreSdk> Sdks { get; }
    /// <summary>The folder of the executable, with the SDKs' folder beside it.</summary>
    VirtualFileSystemPath InstallationFolder { get; }
    VirtualFileSystemPath GetSdkDirectory(DotNetCoreSdk sdk);
    /// <summary>The folder of the installation's SDKs (`sdk` beside the executable).</summary>
    VirtualFileSystemPath SdkRootFolder { get; }
    /// <summary>The shared runtimes installed beside the executable, by name.</summary>
    IReadOnlyList<DotNetCoreRuntimeGroup> Runtimes { get; }

    /// <summary>A process (not started) that runs the command of the executable with the arguments in the folder; its output redirected when asked.</summary>
    System.Diagnostics.Process CreateProcess(string command, IEnumerable<string> arguments, VirtualFileSystemPath workingDirectory, bool redirectOutput);
  }
}
