using System.Diagnostics;
using JetBrains.Application.Processes;

namespace JetBrains.AvaloniaExternal.Backend
{
  /// <summary>
  /// Prepares the start of an external process of the backend through the patcher it wraps, which
  /// picks the runtime that the process asks for; a start on Windows on Arm64 goes the same way.
  /// </summary>
  public sealed class WinArm64ProcessInfoPatcher : IProcessStartInfoPatcher
  {
    private readonly IProcessStartInfoPatcher myPatcher;

    public WinArm64ProcessInfoPatcher(IProcessStartInfoPatcher patcher)
    {
      myPatcher = patcher;
    }

    public JetProcessStartInfoPatchResult Patch(JetProcessStartInfo startInfo, JetProcessRuntimeRequest request) => myPatcher.Patch(startInfo, request);

    public ProcessStartInfo Patch(ProcessStartInfo startInfo) => myPatcher.Patch(startInfo);
  }
}
