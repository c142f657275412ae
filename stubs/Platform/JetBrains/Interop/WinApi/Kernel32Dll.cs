// Stand-in for the vendor platform's Kernel32Dll: the Windows kernel32 calls its callers use.
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi
{
  public static unsafe class Kernel32Dll
  {
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern int IsWow64Process2(void* hProcess, out ushort pProcessMachine, out ushort pNativeMachine);

    public static class Helpers
    {
      /// <summary>
      /// True for a 32-bit process under the 64-bit Windows emulation layer. Unlike IsWow64Process,
      /// this gives false for an x64 process that runs emulated on Arm64.
      /// </summary>
      public static bool IsWow64Process_CompatibleUsageWithArm64(void* hProcess)
      {
        if (IsWow64Process2(hProcess, out var processMachine, out _) == 0) throw new System.ComponentModel.Win32Exception();
        return processMachine != 0; // IMAGE_FILE_MACHINE_UNKNOWN: not a WOW64 process
      }
    }
  }
}
