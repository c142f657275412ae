// Stand-in for the vendor platform's Kernel32Dll: the Windows kernel32 calls its callers use.
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi
{
  public static unsafe class Kernel32Dll
  {
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern int IsWow64Process2(void* hProcess, out ushort pProcessMachine, out ushort pNativeMachine);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern int VirtualQueryEx(System.IntPtr hProcess, System.IntPtr lpAddress,
      ref Declarations.Structures.MEMORY_BASIC_INFORMATION lpBuffer, int dwLength);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern BOOL VirtualProtectEx(System.IntPtr hProcess, System.IntPtr lpAddress, System.UIntPtr dwSize, uint flNewProtect, out uint lpflOldProtect);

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
