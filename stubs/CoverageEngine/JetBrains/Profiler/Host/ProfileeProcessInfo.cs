// Stand-in for the profiler's description of a profiled process.
using JetBrains.HabitatDetector;

namespace JetBrains.Profiler.Host
{
  public sealed class ProfileeProcessInfo
  {
    public ProfileeProcessInfo(int processId, string executable, JetArchitecture architecture, JetClrImplementation runtime)
    {
      ProcessId = processId;
      Executable = executable;
      Architecture = architecture;
      Runtime = runtime;
    }

    public int ProcessId { get; }
    public string Executable { get; }
    public JetArchitecture Architecture { get; }
    public JetClrImplementation Runtime { get; }
  }
}
