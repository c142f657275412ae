// Stand-in for the vendor platform's list of the native files that its packages ship: where, under
// the application's folder, the WinRT launcher of a runtime is.
using JetBrains.Util;

namespace JetBrains.MelbeTra.BuildScript
{
  public static class MelbeTraNativeFiles
  {
    /// <summary>The launcher of Windows Store apps for the runtime, relative to the application's folder.</summary>
    public static RelativePath GetWinRTLauncher(JetRuntimeId runtimeId, bool isDebug) =>
      RelativePath.Parse($"WinRTLauncher/{runtimeId}/WinRTLauncher.exe");
  }
}
