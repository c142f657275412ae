// Stand-in for the native ETW collector's process elevator: it would start the collector's host
// elevated (Windows' ETW needs administrator rights) and find its diagnostic files. ETW is Windows'
// own and the native host is not here: creating the elevator reports that it cannot start.
using System;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Etw
{
  public sealed class ProcessElevatorApi
  {
    public enum HostLaunchMode
    {
      CreateProcess,
      Service
    }

    [Flags]
    public enum HostDeleteOptions
    {
      None = 0
    }

    public enum DiagnosticFileSource
    {
      Elevator,
      CollectorGroup
    }

    public enum DiagnosticFileType
    {
      Alive,
      Verbose
    }

    public sealed record HostDirectories(FileSystemPath Directory, string Prefix, uint Pid);

    private ProcessElevatorApi() { }

    /// <summary>The pipe name of the elevated host's collector, once it runs.</summary>
    public string Connection { get; private set; }

    public static ProcessElevatorApi Create(Lifetime lifetime, Action<string, uint> onError, bool elevate, HostLaunchMode mode, HostDeleteOptions deleteOptions,
      bool tryWaitHostExit, FileSystemPath elevatorPath, string hostArguments, FileSystemPath logDir)
    {
      onError("The ETW collector's elevated host runs on Windows only", 50);
      return new ProcessElevatorApi();
    }

    public void ElevateProcess(FileSystemPath path, string commandLine, string name, string description, int timeout) =>
      throw new PlatformNotSupportedException("The ETW collector's elevated host runs on Windows only");

    public HostDirectories GetHostDirectories(FileSystemPath logDir, DiagnosticFileSource source, DiagnosticFileType type, uint pid, uint count, int timeout) =>
      new HostDirectories(FileSystemPath.Empty, "", pid);
  }
}
