// Stand-in for the vendor platform's IProcessStartInfoPatcher: adjusts how the IDE starts a process
// of its own (its environment, a runtime to run it on).
using System.Diagnostics;

namespace JetBrains.Application.Processes
{
  public interface IProcessStartInfoPatcher
  {
    ProcessStartInfo Patch(ProcessStartInfo startInfo);
  }
}
