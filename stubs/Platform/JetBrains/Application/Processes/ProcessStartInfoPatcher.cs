// Stand-in for the vendor platform's default process start patcher: it starts the processes as
// they are asked for.
using System.Diagnostics;

namespace JetBrains.Application.Processes
{
  [ShellComponent]
  public class ProcessStartInfoPatcher : IProcessStartInfoPatcher
  {
    public ProcessStartInfo Patch(ProcessStartInfo startInfo) => startInfo;
  }
}
