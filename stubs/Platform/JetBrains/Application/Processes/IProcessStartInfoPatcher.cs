// Stand-in for the vendor platform's IProcessStartInfoPatcher: prepares the start of a program of the
// product for the runtime it is to run on, or adjusts how the IDE starts a process of its own.
using System.Diagnostics;

namespace JetBrains.Application.Processes
{
  public interface IProcessStartInfoPatcher
  {
    JetProcessStartInfoPatchResult Patch(JetProcessStartInfo startInfo, JetProcessRuntimeRequest request);

    ProcessStartInfo Patch(ProcessStartInfo startInfo);
  }
}
