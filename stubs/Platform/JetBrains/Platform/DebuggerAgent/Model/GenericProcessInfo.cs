// Stand-in for the vendor platform's debugger-agent model: a process with its command line, its .NET
// runtimes and its architecture.
using System.Collections.Generic;
using JetBrains.Rider.Model.debuggerHelper;

namespace JetBrains.Platform.DebuggerAgent.Model
{
  public class GenericProcessInfo : RdProcessInfoBase
  {
    public GenericProcessInfo(string commandLine, List<ProcessRuntimeInformation> runtimes, PlatformArchitecture platform, int id, string name, int parentPid) : base(id, name, parentPid)
    {
      CommandLine = commandLine;
      Runtimes = runtimes;
      Platform = platform;
    }

    public string CommandLine { get; }
    public List<ProcessRuntimeInformation> Runtimes { get; }
    public PlatformArchitecture Platform { get; }
  }
}
