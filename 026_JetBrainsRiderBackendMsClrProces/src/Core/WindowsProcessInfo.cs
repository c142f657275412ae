using System.Collections.Generic;

namespace JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core
{
  /// <summary>A Windows process, with the title of its main window and its user.</summary>
  public sealed class WindowsProcessInfo : GenericProcessInfo
  {
    public WindowsProcessInfo(string mainWindowTitle, string user, string commandLine, List<IClrRuntimeInfo> runtimes, PlatformArchitecture platform, int id, string name, int parentPid)
      : base(commandLine, runtimes, platform, id, name, parentPid)
    {
      MainWindowTitle = mainWindowTitle;
      User = user;
    }

    public string MainWindowTitle { get; }
    public string User { get; }
  }
}
