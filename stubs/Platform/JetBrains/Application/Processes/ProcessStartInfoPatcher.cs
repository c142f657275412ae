// Stand-in for the vendor platform's patcher of the starts of the product's programs: hands them to
// the shell's patcher; a plain process start goes as it is asked for.
using System.Diagnostics;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Processes
{
  [ShellComponent]
  public class ProcessStartInfoPatcher : IProcessStartInfoPatcher
  {
    private readonly IShellProcessStartInfoPatcher myPatcher;

    public ProcessStartInfoPatcher(IShellProcessStartInfoPatcher patcher) { myPatcher = patcher; }

    public JetProcessStartInfoPatchResult Patch(JetProcessStartInfo startInfo, JetProcessRuntimeRequest request) => myPatcher.Patch(startInfo, request);

    public ProcessStartInfo Patch(ProcessStartInfo startInfo) => startInfo;
  }
}
