// Stand-in for the vendor platform's ISolutionProcessStartInfoPatcher: adjusts how a process of the solution starts (its runtime, environment).
using System.Diagnostics;

namespace JetBrains.Application.Processes
{
  public interface ISolutionProcessStartInfoPatcher
  {
    ProcessStartInfo Patch(ProcessStartInfo startInfo);
  }
}
