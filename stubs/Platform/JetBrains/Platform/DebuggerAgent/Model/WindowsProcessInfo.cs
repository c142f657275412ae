// Stand-in for the vendor platform's debugger-agent model: a Windows process, with its main window's
// title and its user.
using System.Collections.Generic;
using JetBrains.Rider.Model.debuggerHelper;

namespace JetBrains.Platform.DebuggerAgent.Model
{
  public sealed class WindowsProcessInfo : GenericProcessInfo
  {
    public WindowsProcessInfo(string mainWindowTitle, string user, string commandLine, List<ProcessRuntimeInformation> runtimes, PlatformArchitecture platform, int id, string name, int parentPid)
      : base(commandLine, runtimes, platform, id, name, parentPid)
    {
      MainWindowTitle = mainWindowTitle;
      User = user;
    }

    public string MainWindowTitle { get; }
    public string User { get; }
  }
}
