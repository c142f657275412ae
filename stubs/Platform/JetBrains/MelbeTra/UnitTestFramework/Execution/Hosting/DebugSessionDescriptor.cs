// Stand-in for the vendor platform's DebugSessionDescriptor: how the debugger starts a test process (its runtime, its root, its environment).
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Util;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public class DebugSessionDescriptor
  {
    public DebugSessionDescriptor(ProcessStartInfo startInfo, bool isCoreClr)
    {
      StartInfo = startInfo;
      IsCoreClr = isCoreClr;
      foreach (var key in startInfo.Environment.Keys) EnvironmentVariables[key] = startInfo.Environment[key];
    }

    public ProcessStartInfo StartInfo { get; }
    public bool IsCoreClr { get; }
    public string RuntimeArgs { get; set; }
    public VirtualFileSystemPath DotNetCoreRootPath { get; set; }
    public IDictionary<string, string> EnvironmentVariables { get; } = new Dictionary<string, string>();
  }
}
