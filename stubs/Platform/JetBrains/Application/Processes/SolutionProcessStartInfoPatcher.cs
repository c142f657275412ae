// Stand-in for the vendor platform's SolutionProcessStartInfoPatcher: starts the solution's processes as they are, and
// hands the start of a program of the product on to the shell's patcher.
using System.Diagnostics;
using JetBrains.ProjectModel;

namespace JetBrains.Application.Processes
{
  [SolutionComponent]
  public class SolutionProcessStartInfoPatcher : ISolutionProcessStartInfoPatcher
  {
    private readonly IShellProcessStartInfoPatcher myShellPatcher;

    public SolutionProcessStartInfoPatcher(IShellProcessStartInfoPatcher shellPatcher) { myShellPatcher = shellPatcher; }

    public JetProcessStartInfoPatchResult Patch(JetProcessStartInfo startInfo, JetProcessRuntimeRequest request) => myShellPatcher.Patch(startInfo, request);

    public ProcessStartInfo Patch(ProcessStartInfo startInfo) => startInfo;
  }
}
