// Stand-in for the vendor platform's SolutionProcessStartInfoPatcher: starts the solution's processes as they are.
using System.Diagnostics;
using JetBrains.ProjectModel;

namespace JetBrains.Application.Processes
{
  [SolutionComponent]
  public class SolutionProcessStartInfoPatcher : ISolutionProcessStartInfoPatcher
  {
    public ProcessStartInfo Patch(ProcessStartInfo startInfo) => startInfo;
  }
}
