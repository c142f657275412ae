// Stand-in for the profiler host's ProcessInfo: a process of this machine with the runtimes loaded
// in it, its command line, its user and its architecture.
using JetBrains.HabitatDetector;

namespace JetBrains.Profiler.Host
{
  public sealed class ProcessInfo
  {
    public ProcessInfo(int processId, RuntimeInfo[] runtimes, string name = null, string commandLine = null, ProcessUserInfo userInfo = null,
      JetArchitecture architecture = JetArchitecture.Unknown)
    {
      ProcessId = processId;
      Runtimes = runtimes;
      Name = name;
      CommandLine = commandLine;
      UserInfo = userInfo;
      Architecture = architecture;
    }

    public int ProcessId { get; }
    public RuntimeInfo[] Runtimes { get; }
    public string Name { get; }
    public string CommandLine { get; }
    public ProcessUserInfo UserInfo { get; }
    public JetArchitecture Architecture { get; }
  }
}
