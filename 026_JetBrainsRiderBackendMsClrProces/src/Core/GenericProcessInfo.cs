using System.Collections.Generic;

namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>A process with its command line, the .NET runtimes loaded in it and its architecture.</summary>
  public class GenericProcessInfo : IProcessInfo
  {
    public GenericProcessInfo(string commandLine, List<IClrRuntimeInfo> runtimes, PlatformArchitecture platform, int id, string name, int parentPid)
    {
      CommandLine = commandLine;
      Runtimes = runtimes;
      Platform = platform;
      Id = id;
      Name = name;
      ParentPid = parentPid;
    }

    public string CommandLine { get; }
    public List<IClrRuntimeInfo> Runtimes { get; }
    public PlatformArchitecture Platform { get; }
    public int Id { get; }
    public string Name { get; }
    public int ParentPid { get; }
  }
}
